/*
 * Stores dynamic members in one string-keyed dictionary, so property syntax (obj.Name) and string
 * indexing (obj["Name"]) read and write the same entries. Reads of unset keys give null, and every
 * write overwrites.
 */
using System;
using System.Dynamic;
using System.Collections.Generic;

namespace Utopia
{
    public class DynamicDictionary : DynamicObject
    {
        private readonly Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Returning true with a null result makes an unset member read as null instead of
            // raising a binder error.
            result = _dictionary.ContainsKey(binder.Name) ? _dictionary[binder.Name] : null;
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            _dictionary[binder.Name] = value;
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            // Only the first index is used; a non-string key such as obj[1] throws, and a null key
            // fails at GetType.
            if (indexes[0].GetType() != typeof(string))
                throw new ArgumentException("Key must be a System.String.");

            result = _dictionary.ContainsKey((string)indexes[0]) ? _dictionary[(string)indexes[0]] : null;
            return true;
        }

        public override bool TrySetIndex(SetIndexBinder binder, object[] indexes, object value)
        {
            if (indexes[0].GetType() != typeof(string))
                throw new ArgumentException("Key must be a System.String.");

            _dictionary[(string)indexes[0]] = value;
            return true;
        }
    }
}
