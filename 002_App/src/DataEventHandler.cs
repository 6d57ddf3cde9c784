public delegate void DataEventHandler(object l, DefaultView m);
