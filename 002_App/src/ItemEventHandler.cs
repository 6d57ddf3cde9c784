internal delegate void ItemEventHandler(object l, ChangeArgs m);
