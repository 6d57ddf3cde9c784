// StyleResolver is the name some views give to StyleProvider (FindStyle, TryFindStyle, GetStyle).
global using StyleResolver = StyleProvider;
