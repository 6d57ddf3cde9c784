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
            NoGenerateTime = 1
        }
    }
}
