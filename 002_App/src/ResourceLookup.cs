// ResourceLookup is the name some views give to CacheDecoder, the accessor of the program's hidden
// strings (LookupString, Lookup by number).
global using ResourceLookup = CacheDecoder;
