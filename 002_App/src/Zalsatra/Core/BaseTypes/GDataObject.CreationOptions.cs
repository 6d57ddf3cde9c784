namespace Zalsatra.Core.BaseTypes
{
    using System;

    /// <summary>
    /// Klasse <see cref="GDataObject"/>.
    /// </summary>
    public partial class GDataObject
    {
        /// <summary>
        /// Die Flags.
        /// </summary>
        [Flags]
        public enum CreationOptions
        {
            /// <summary>
            /// Stellt keine Modifikationen ein.
            /// </summary>
            None = 0,

            /// <summary>
            /// Der Änderungszeitpunkt bekommt keinen Initialwert.
            /// </summary>
            NoGenerateTime = 1,

            // Other names the callers use. The enum has only the two values above; the names
            // for a plain object are None, and NoInit ("no initial value") is NoGenerateTime.
            Empty = None,
            Default = None,
            Normal = None,
            Unknown = None,
            NullObject = None,
            NoInit = NoGenerateTime
        }
    }
}
