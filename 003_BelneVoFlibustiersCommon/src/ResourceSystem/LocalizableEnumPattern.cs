/*
 * Enum-like base that pairs an id of type T with localization keys for a name and a description.
 * Equals, == and != all compare references, so two instances with the same Id are never equal.
 * GetHashCode uses Id, so equal references still hash alike.
 */
using System.Diagnostics;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public abstract class LocalizableEnumPattern<T>
    {
        public T Id { get { return _id; } }
        public string NameKey { get { return _nameKey; } }
        public string DescriptionKey { get { return _descriptionKey; } }

        private readonly T _id;
        private readonly string _nameKey;
        private readonly string _descriptionKey;

        protected LocalizableEnumPattern(T id, string nameKey, string descriptionKey)
        {
            _id = id;
            _descriptionKey = descriptionKey;
            _nameKey = nameKey;
        }

        [DebuggerStepThrough]
        public sealed override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        [DebuggerStepThrough]
        public sealed override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(LocalizableEnumPattern<T> p1, LocalizableEnumPattern<T> p2)
        {
            return ReferenceEquals(p1, p2);
        }

        public static bool operator !=(LocalizableEnumPattern<T> p1, LocalizableEnumPattern<T> p2)
        {
            return !ReferenceEquals(p1, p2);
        }

        /// <summary>
        /// Shows the id and the name key, not localized text.
        /// </summary>
        public override string ToString()
        {
            return $@"Id: {Id}, Name: {_nameKey}";
        }
    }
}
