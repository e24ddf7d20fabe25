using System.Collections.Generic;

namespace Installer.Core.Extensions
{
    /// <summary>
    ///     Comparer that is used to check whether objects reference each other (is this the same object)
    /// </summary>
    public class ReferenceEqualityComparer : EqualityComparer<object>
    {
        /// <summary>
        /// Equality is by reference only, so two distinct objects with equal contents count as
        /// different keys.
        /// </summary>
        public override bool Equals(object x, object y) => ReferenceEquals(x, y);
        /// <summary>
        /// Null hashes to 0. Equal references always give equal hashes, which is all reference
        /// equality needs.
        /// </summary>
        public override int GetHashCode(object obj) => obj == null ? 0 : obj.GetHashCode();
    }
}
