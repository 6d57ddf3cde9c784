using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

internal sealed class ArcDefinition
{
  internal int StartIndex;

  internal int EndIndex;

  internal int StepIndex;

  internal GPntId StartPoint;

  internal GPntId EndPoint;

  internal GPntId CenterPoint;

  internal LevelingCommand.LineStyle Style;
}
