/*
 * Holds a boxed value-type value; the constructor throws ArgumentException for reference types and
 * for null, since null is not a ValueType.
 */
using System;

namespace RenbeTo
{
    public struct SerializerNullable
    {
        private object _value;
        public object Value { get { return _value; } }

        public SerializerNullable(object value)
        {
            if (!(value is ValueType)) throw new ArgumentException("value must be a value type, not a reference type.");
            _value = value;
        }
    }
}
