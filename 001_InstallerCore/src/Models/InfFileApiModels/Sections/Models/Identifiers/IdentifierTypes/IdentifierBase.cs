using System;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    /// <summary>
    /// Identifiers are equal when their text is, ignoring case, as Windows compares hardware IDs.
    /// </summary>
    public abstract class IdentifierBase : IIdentifier
    {
        private readonly string _identifier;

        protected IdentifierBase(string identifier)
        {
            _identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            var enumeratorEnd = identifier.IndexOf('\\');
            Enumerator = enumeratorEnd < 0 ? string.Empty : identifier.Substring(0, enumeratorEnd);
        }

        /// <summary>
        /// The text before the first backslash, such as "PCI"; empty when there is none.
        /// </summary>
        public string Enumerator { get; }

        public override string ToString() => _identifier;

        public override bool Equals(object obj) =>
            obj is IIdentifier other && string.Equals(_identifier, other.ToString(), StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(_identifier);
    }
}
