// ContentMode is the name DataSourceListPage gives to ExportSourceInfo (a source group: owner group, contents
// type, data source); its mode enum is ExportSourceInfo.BindingMode.
global using ContentMode = ExportSourceInfo;
