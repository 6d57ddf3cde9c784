// Namespaces that files of the program import with a using directive but in which no type of this
// program stands (they name parts of the product that are not in this code). Declaring them keeps
// those using directives valid; nothing is put in them.
namespace Zalsatra.Core.Comp { }
namespace Zalsatra.Core.Data.DataSource.AInOut.Ain.Lis { }
namespace Zalsatra.Core.Data.DataSource.AllDevices.Gama { }
namespace Zalsatra.Core.GCoordinates { }
namespace Zalsatra.Core.GObjects { }
namespace Zalsatra.Core.GeoTools { }
namespace Zalsatra.Core.GpkgGeometry { }
namespace Zalsatra.Core.Msg { }
namespace Zalsatra.Core.Observacije { }
namespace Zalsatra.Core.OsLayer { }
namespace Zalsatra.Core.Settings { }
namespace Zalsatra.Core.UI { }
namespace Zalsatra.Core.UIConfiguration { }
namespace Zalsatra.Core.ZalsatraDialogs { }
namespace Zalsatra.Core.ZalsatraUI.Windows { }
namespace Zalsatra.Directives { }
namespace Zalsatra.Utils { }
namespace Zalsatra.Windows { }
