/*
 * Turns values into a compact byte stream and reads them back. Writing is static: SerializeObject
 * puts a one-byte prefix (Null, Inline or Reference) before reference types and nullable values.
 * The payload is raw BitConverter bytes, a packed Color, float vectors, a type ID byte, a short
 * index into the registered objects, a count plus elements for arrays and lists, or a
 * length-prefixed UTF-8 string. A static table gives each written object a sequence number until
 * Finish clears it. Reading uses one instance per byte array, whose offset advances as Deserialize
 * consumes values in written order. Initialize must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Windows;

namespace RenbeTo
{
    public class Serializer
    {
        #region Static fields
        /// <summary>
        /// Every loaded type assignable to ISerializable; a type's ID is its index plus one, so the
        /// writer and the reader must see the same types in the same order.
        /// </summary>
        private static readonly Type[] serializableTypes;
        /// <summary>
        /// Holds the ID and summed fixed field size of each serializable type, filled by
        /// Initialize.
        /// </summary>
        private static Dictionary<Type, TypeInfo> typeInfos;
        private static List<object> indexedObjects;
        private static Type[] baseTypes;
        private static Dictionary<Type, Type> baseTypeDict;
        private static Type[] primitiveTypes;
        /// <summary>
        /// Byte count of each primitive, measured in Initialize.
        /// </summary>
        private static Dictionary<Type, int> primitiveSizes;
        private static FieldComparer fieldComparer;
        /// <summary>
        /// Maps each object already written in the current stream to its sequence number; lookup
        /// uses the object's own Equals, so two equal strings share one number.
        /// </summary>
        private static Dictionary<object, int> serializedObjects;
        /// <summary>
        /// Written as a single byte ahead of any value that can be null.
        /// </summary>
        private enum SerializationType : byte { Value, Inline, Reference, Null }
        /// <summary>
        /// Classes written by value or by index, with no reference tracking. The
        /// typeof(Type).GetType() key is the runtime class of Type objects, which is what GetType
        /// returns on a Type instance.
        /// </summary>
        private static readonly Dictionary<object, object> nonReferencedType;
        #endregion

        #region Instance fields
        /// <summary>
        /// Read cursor into _bytes; every Deserialize call moves it past what it consumed.
        /// </summary>
        private int _offset;
        private byte[] _bytes;
        private int offset
        {
            get { return _offset; }
            set { _offset = value; }
        }
        private byte[] bytes
        {
            get { return _bytes; }
            set { _bytes = value; }
        }
        private Dictionary<Type, int> sizes = new Dictionary<Type, int>();
        /// <summary>
        /// Objects read inline, in the order the writer numbered them, so a Reference index points
        /// into this list.
        /// </summary>
        private List<object> deserializedObjects = new List<object>();
        #endregion

        /// <summary>
        /// Must run once before GetTypeID, GetBasicSize or any call that relies on type IDs; it
        /// completes the tables the static constructor starts.
        /// </summary>
        public static void Initialize()
        {
            // The base types gain the primitives, and each type maps to itself in baseTypeDict.
            baseTypes = baseTypes.Concat(primitiveTypes).ToArray();
            foreach(Type type in baseTypes)
                baseTypeDict[type] = type;

            foreach(Type type in primitiveTypes) // Compute the size of all primitive types
            {
                if(type == typeof(byte)) //byte doesn't have BitConverter.GetBytes()
                    primitiveSizes[type] = 1;
                else
                {
                    // The size is the length of GetBytes on a default instance: 4 for int, 8 for
                    // double, 2 for char, 1 for bool.
                    object obj = Activator.CreateInstance(type);
                    MethodInfo mi = typeof(BitConverter).GetMethod("GetBytes", new Type[] { type });
                    int size = ((byte[])mi.Invoke(null, new object[] { obj })).Length;
                    primitiveSizes[type] = size;
                }
            }

            // IDs start at 1 because 0 stands for no type and reads back as object.
            byte id = 1;
            foreach(Type type in serializableTypes) // Compute the size of all serializable types and give them an ID
                typeInfos[type] = ComputeTypeInfo(type, id++);
        }

        private static TypeInfo ComputeTypeInfo(Type type, byte id)
        {
            // Interfaces have no fields, so they get size 0.
            if(type.IsInterface)
                return new TypeInfo(id, 0);
            List<Type> baseTypes = new List<Type>();
            Type baseType = type.BaseType;
            // Collects the base classes from the nearest one up to, but not including, object.
            while(baseType != typeof(object))
            {
                baseTypes.Add(baseType);
                baseType = baseType.BaseType;
            }
            List<FieldInfo> fields = new List<FieldInfo>();

            foreach(Type currentBaseType in baseTypes)
            {
                // Fields are added base class first, each level sorted by name. GetFields on a
                // type also returns inherited public and protected fields, so names already
                // collected are skipped, and a field counts once even if a subclass declares one
                // with the same name.
                fields.AddRange(currentBaseType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                               .Where(x => !fields.Contains(x, fieldComparer))
                                               .OrderBy(x => x.Name));
            }
            fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                .Where(x => !fields.Contains(x, fieldComparer))
                                .OrderBy(x => x.Name));

            // Size is the sum of fixed field sizes; strings, arrays and other unknown types add 0.
            // A class with only an int and a Vector2 field gets 12.
            int size = 0;
            foreach(FieldInfo field in fields)
                size += GetTypeSize(field.FieldType);
            return new TypeInfo(id, size);
        }

        /// <summary>
        /// Bytes a value of this type takes after any prefix. Deserialize adds this to the offset
        /// after reading, so types of variable length return 0 and move the offset themselves.
        /// </summary>
        private static int GetTypeSize(Type type)
        {
            if(primitiveSizes.ContainsKey(type))
                return primitiveSizes[type];
            //Some special types have a known size
            else if(type == typeof(Color))
                return 4; //Hard-coded to serialize Color in PackedValue
            else if(type == typeof(Type))
                return 1; //Hard-coded in order to serialize Type in typeInfo.ID
            else if(type == typeof(Vector2))
                return 8;
            else if(type == typeof(Vector4))
                return 16;
            else if(type == typeof(Image) || type == typeof(SpriteSheet) || type == typeof(SpriteFont)
                    || type == typeof(SpriteDrawer))
                return 2; //Short, reference of indexedObjects
            else
                return 0; //We don't know it's size
        }

        /// <summary>
        /// Registers an Image, SpriteSheet, SpriteFont or SpriteDrawer, which is then written as
        /// its index in this list and read back as itself. Register them in the same order
        /// before writing and before reading.
        /// </summary>
        public static void RegisterIndexedObject(object obj)
        {
            indexedObjects.Add(obj);
        }

        /// <summary>
        /// Only valid for types processed by Initialize; any other key is missing from typeInfos.
        /// </summary>
        public static int GetBasicSize(Type type)
        {
            return typeInfos[type].Size;
        }

        /// <summary>
        /// Serialize every compatible objects (you can use custom types that extends ISerializable)
        /// </summary>
        /// <param name="serializedBase">List the serialized objects are appended to</param>
        public static List<byte> SerializeWithBase(List<byte> serializedBase, params object[] args)
        {
            // Appends to the list it was given and returns that same list.
            serializedBase.AddRange(Serialize(args));
            return serializedBase;
        }

        /// <summary>
        /// Serialize every compatible objects (you can use custom types that extends ISerializable)
        /// </summary>
        public static List<byte> Serialize(params object[] args)
        {
            // Encodings are concatenated with no separators, so a reader must deserialize the same
            // types in the same order.
            List<byte> serialized = new List<byte>();
            foreach(object arg in args)
                serialized.AddRange(SerializeObject(arg));

            return serialized;
        }

        public static List<byte> SerializeObject(object obj)
        {
            List<byte> serialized = new List<byte>();

            // Null and a SerializerNullable wrapping null both write only the Null byte.
            if(obj == null || obj is SerializerNullable && ((SerializerNullable)obj).Value == null)
            {
                serialized.Add((byte)SerializationType.Null);
                return serialized;
            }

            // Classes not in nonReferencedType are tracked. The first sighting writes Inline and
            // takes the next sequence number; later ones write Reference and the 4-byte number.
            // The first distinct object gets 0 and the second gets 1, and writing the first again
            // emits Reference then 0.
            if(!obj.GetType().IsValueType && !nonReferencedType.ContainsKey(obj.GetType()))
            {
                if(!serializedObjects.ContainsKey(obj))
                {
                    serialized.Add((byte)SerializationType.Inline);
                    serializedObjects[obj] = serializedObjects.Count;
                }
                else //We have a reference
                {
                    serialized.Add((byte)SerializationType.Reference);
                    serialized.AddRange(BitConverter.GetBytes(serializedObjects[obj]));
                    return serialized;
                }
            }
            else if(IsNullable(obj.GetType()))
                serialized.Add((byte)SerializationType.Inline);
            
            // The wrapper's prefix is followed by the wrapped value's own encoding. For a wrapped
            // int that is the four raw bytes, which Deserialize reads as the payload of an int?
            // after the prefix.
            if(obj is SerializerNullable)
            {
                serialized.AddRange(SerializeObject(((SerializerNullable)obj).Value));
                return serialized;
            }
            else if(obj is ISerializable)
            {
                // The ID byte comes first so the reader can build the exact runtime type, followed
                // by the type's own bytes.
                serialized.Add(GetTypeID(obj.GetType()));
                serialized.AddRange((obj as ISerializable).Serialize());
                return serialized;
            }
            else if(obj is bool)
                return new List<byte>(BitConverter.GetBytes((bool)obj));
            else if(obj is char)
                return new List<byte>(BitConverter.GetBytes((char)obj));
            else if(obj is short)
                return new List<byte>(BitConverter.GetBytes((short)obj));
            else if(obj is int)
                return new List<byte>(BitConverter.GetBytes((int)obj));
            else if(obj is long)
                return new List<byte>(BitConverter.GetBytes((long)obj));
            else if(obj is ushort)
                return new List<byte>(BitConverter.GetBytes((ushort)obj));
            else if(obj is uint)
                return new List<byte>(BitConverter.GetBytes((uint)obj));
            else if(obj is ulong)
                return new List<byte>(BitConverter.GetBytes((ulong)obj));
            else if(obj is float)
                return new List<byte>(BitConverter.GetBytes((float)obj));
            else if(obj is double)
                return new List<byte>(BitConverter.GetBytes((double)obj));
            else if(obj is byte)
                return new List<byte> { (byte)obj };
            else if(obj is Vector2)
                return Extensions.GetBytes((Vector2)obj);
            else if(obj is Vector4)
                return Extensions.GetBytes((Vector4)obj);
            else if(obj is Color)
                return new List<byte>(BitConverter.GetBytes(((Color)obj).PackedValue));
            else if(obj is Type)
            {
                // One byte, matching GetTypeSize; a type without an ID writes 0, which reads back
                // as object.
                serialized.Add(GetTypeID(obj as Type)); //We use this to serialize type but it wont work if we allow custom ID
                return serialized;
            }
            else if(obj is Image || obj is SpriteSheet || obj is SpriteFont || obj is SpriteDrawer)
            {
                // Two bytes: the object's position in the registered list.
                serialized.AddRange(BitConverter.GetBytes((short)indexedObjects.IndexOf(obj)));
                return serialized;
            }
            else if(obj.GetType().IsArray || obj.GetType().IsGenericType && obj.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                // Writes the element count as a 4-byte int, then each element; the declared
                // element type comes from the array or from the list's type argument.
                int length = (obj as System.Collections.IList).Count;
                Type elementsType = obj.GetType().IsArray ? obj.GetType().GetElementType() : obj.GetType().GetGenericArguments()[0];
                serialized.AddRange(BitConverter.GetBytes(length));
                foreach(object element in obj as System.Collections.IEnumerable)
                {
                    // Element type IDs are written only for elements whose runtime type is in
                    // serializableTypes; the reader relies on the declared element type to know
                    // whether an ID byte follows, so a null element gets ID 0 only when the declared
                    // type is in serializableTypes.
                    if(element == null)
                    {
                        if(Array.IndexOf(serializableTypes, elementsType) >= 0)
                            serialized.Add(0);
                    }
                    else if(Array.IndexOf(serializableTypes, element.GetType()) >= 0)
                        serialized.Add(GetTypeID(element.GetType()));

                    // A Nullable<T> element is boxed as its T, so it is wrapped to get the prefix
                    // the reader takes for the declared nullable type; a null writes the Null byte.
                    serialized.AddRange(SerializeObject(element != null && Nullable.GetUnderlyingType(elementsType) != null
                                                        ? new SerializerNullable(element) : element));
                }

                // The collection itself was numbered before its elements, and the reader registers
                // it in the same order.
                return serialized;
            }
            else if(obj is string)
            {
                // The prefix counts UTF-8 bytes, not characters, so "é" gets a length of 2.
                serialized.AddRange(BitConverter.GetBytes(Encoding.UTF8.GetByteCount(obj as string)));
                serialized.AddRange(Encoding.UTF8.GetBytes(obj as string));
                return serialized;
            }
            else
                throw new ArgumentException("Type is not supported: " + obj.GetType());
        }
        /// <summary>
        /// Pairs a serializable type's ID with its fixed size.
        /// </summary>
        private struct TypeInfo
        {
            public byte ID;
            public int Size;
            public TypeInfo(byte id, int size)
            {
                ID = id;
                Size = size;
            }
        }
        /// <summary>
        /// Treats fields with the same name as equal, whichever type declares them.
        /// </summary>
        private class FieldComparer : IEqualityComparer<FieldInfo>
        {
            public bool Equals(FieldInfo x, FieldInfo y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(FieldInfo obj)
            {
                return obj.Name.GetHashCode();
            }
        }

        #region Construct object from bytes
        /// <summary>
        /// Each instance reads one buffer from offset 0 and keeps its own list of read objects, so
        /// use a new instance per stream.
        /// </summary>
        public Serializer(byte[] bytes)
        {
            this.bytes = bytes;
            offset = 0;
        }

        #region Deserialize
        /// <summary>
        /// T must be the type that was written at this point in the stream.
        /// </summary>
        public T Deserialize<T>()
        {
            return (T)Deserialize(typeof(T));
        }

        public object Deserialize(Type type)
        {
            object obj = null;
            SerializationType serializationType = SerializationType.Value;
            
            // A prefix byte is read only for types IsNullable accepts, mirroring the writer.
            if(IsNullable(type))
            {
                serializationType = (SerializationType)bytes[offset++];

                if(serializationType == SerializationType.Null)
                    return null;

                // A Reference returns the object read earlier with that sequence number, consuming
                // only the 4-byte index and no payload.
                if(!type.IsValueType && !nonReferencedType.ContainsKey(type))
                {
                    if(serializationType == SerializationType.Reference)
                    {
                        obj = deserializedObjects[BitConverter.ToInt32(bytes, offset)];
                        offset += 4;
                        return obj;
                    }
                }
            }
            // After the prefix, a Nullable<T> is read as its T, so an int? consumes the prefix and
            // then 4 bytes.
            if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                type = type.GetGenericArguments()[0];

            // The interface is matched by name. The object is created from the ID byte rather than
            // the declared type, so a field declared as a base class or interface gets the written
            // subclass, which needs a public parameterless constructor. It is registered before
            // its own Deserialize runs.
            if(type.GetInterface("ISerializable", false) != null) // Allow serializable objects to take over the deserialization of them
            {
                Type objectType = GetTypeFromID(bytes[offset++]);
                ISerializable serializable = (ISerializable)Activator.CreateInstance(objectType);
                if(serializationType == SerializationType.Inline)
                    deserializedObjects.Add(serializable);
                serializable.Deserialize(this);
                return serializable;
            }
            else if(type == typeof(bool))
                obj = BitConverter.ToBoolean(bytes, offset);
            else if(type == typeof(char))
                obj = BitConverter.ToChar(bytes, offset);
            else if(type == typeof(int))
                obj = BitConverter.ToInt32(bytes, offset);
            else if(type == typeof(short))
                obj = BitConverter.ToInt16(bytes, offset);
            else if(type == typeof(long))
                obj = BitConverter.ToInt64(bytes, offset);
            else if(type == typeof(uint))
                obj = BitConverter.ToUInt32(bytes, offset);
            else if(type == typeof(ushort))
                obj = BitConverter.ToUInt16(bytes, offset);
            else if(type == typeof(ulong))
                obj = BitConverter.ToUInt64(bytes, offset);
            else if(type == typeof(float))
                obj = BitConverter.ToSingle(bytes, offset);
            else if(type == typeof(double))
                obj = BitConverter.ToDouble(bytes, offset);
            else if(type == typeof(byte))
                obj = bytes[offset];
            else if(type == typeof(Vector2))
                obj = ToVector2(bytes, offset);
            else if(type == typeof(Vector4))
                obj = ToVector4(bytes, offset);
            else if(type == typeof(Color))
                obj = new Color { PackedValue = BitConverter.ToUInt32(bytes, offset) };
            else if(type == typeof(Type))
                obj = GetTypeFromID(bytes[offset]);
            else if(type == typeof(Image) || type == typeof(SpriteSheet) || type == typeof(SpriteFont)
                 || type == typeof(SpriteDrawer))
                obj = indexedObjects[BitConverter.ToInt16(bytes, offset)];
            else if(type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                int length = BitConverter.ToInt32(bytes, offset);
                offset += 4;

                Type elementsType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

                // Arrays are allocated at full length and filled by index; lists start empty and
                // are appended to.
                System.Collections.IList list = type.IsArray ? (System.Collections.IList)Array.CreateInstance(elementsType, length)
                                                             : (System.Collections.IList)Activator.CreateInstance(type);

                if(serializationType == SerializationType.Inline)
                    deserializedObjects.Add(list);

                //Compute if Type serializaiton is implied by array Type
                bool skipTypeSerialization = false;
                // Elements of a declared type outside serializableTypes carry no ID byte, so a
                // List<int> is a 4-byte count followed by 4 bytes per element.
                if(Array.IndexOf(serializableTypes, elementsType) < 0)
                    skipTypeSerialization = true;

                for(int i = 0; i < length; i++)
                {
                    // The ID read for each element sets the type used to read it, and an ID of 0
                    // makes it object.
                    if(!skipTypeSerialization)
                        elementsType = GetTypeFromID(bytes[offset++]);
                    if(type.IsArray)
                        list[i] = Deserialize(elementsType);
                    else
                        list.Add(Deserialize(elementsType));
                }

                obj = list;
            }
            else if(type == typeof(string))
            {
                // Reads the UTF-8 byte count, then that many bytes.
                int length = BitConverter.ToInt32(bytes, offset);
                offset += 4;
                obj = Encoding.UTF8.GetString(bytes, offset, length);
                offset += length;

                // Registered after reading; a string holds no nested values, so its number still
                // matches the writer's.
                if(serializationType == SerializationType.Inline)
                    deserializedObjects.Add(obj);
            }
            // Fixed-size payloads move the offset here: 4 for an int, 8 for a Vector2, 2 for an
            // indexed object. Arrays, lists and strings have size 0 because they have already
            // advanced.
            offset += GetTypeSize(type);
            return obj;
        }
        /// <summary>
        /// Clears the writer's sequence numbers. Call it between streams, or objects written in an
        /// earlier one come out as References to numbers the next reader never saw.
        /// </summary>
        public static void Finish()
        {
            serializedObjects = new Dictionary<object, int>();
        }
        /// <summary>
        /// Reads two consecutive floats from startIndex, x then y.
        /// </summary>
        public static Vector2 ToVector2(byte[] bytes, int startIndex)
        {
            return new Vector2(BitConverter.ToSingle(bytes, startIndex), BitConverter.ToSingle(bytes, startIndex + sizeof(float)));
        }
        /// <summary>
        /// Reads four consecutive floats: x, y, z, w.
        /// </summary>
        public static Vector4 ToVector4(byte[] bytes, int startIndex)
        {
            return new Vector4(BitConverter.ToSingle(bytes, startIndex), BitConverter.ToSingle(bytes, startIndex + sizeof(float)),
                               BitConverter.ToSingle(bytes, startIndex + sizeof(float) * 2), BitConverter.ToSingle(bytes, startIndex + sizeof(float) * 3));
        }
        #endregion
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Returns 0 for types without an ID.
        /// </summary>
        public static byte GetTypeID(Type type)
        {
            if(!typeInfos.ContainsKey(type))
                return 0;
            return typeInfos[type].ID;
        }

        /// <summary>
        /// ID n is serializableTypes[n - 1]; 0 stands for object.
        /// </summary>
        public static Type GetTypeFromID(byte id)
        {
            if(id == 0)
                return typeof(object);
            return serializableTypes[id - 1];
        }

        /// <summary>
        /// True for classes, Nullable&lt;T&gt; and SerializerNullable, and false for other value
        /// types such as int or Vector2; these are the types that get a prefix byte.
        /// </summary>
        private static bool IsNullable(Type t)
        {
            return !(t.IsValueType && (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(Nullable<>))) || t == typeof(SerializerNullable);
        }

        #endregion
        static Serializer()
        {
            // Scans every assembly listed in the deployment's parts; the order found here fixes
            // each type's ID.
            serializableTypes = Deployment.Current.Parts.SelectMany(part => Assembly.Load(part.Source.Replace(".dll", "")).GetTypes())
                                                        .Where(type => typeof(ISerializable).IsAssignableFrom(type)).ToArray();
            typeInfos = new Dictionary<Type, TypeInfo>();
            indexedObjects = new List<object>();
            baseTypes = new Type[] { typeof(Vector2), typeof(Color), typeof(Type) };
            baseTypeDict = new Dictionary<Type, Type>();
            primitiveTypes = new Type[] { typeof(int), typeof(short), typeof(char), typeof(byte), typeof(long), typeof(float),
                                          typeof(double), typeof(bool), typeof(uint), typeof(ulong), typeof(ushort) };
            primitiveSizes = new Dictionary<Type, int>();
            fieldComparer = new FieldComparer();
            serializedObjects = new Dictionary<object, int>();
            nonReferencedType = new Dictionary<object, object> { { typeof(Type), null }, { typeof(Type).GetType(), null }, { typeof(Image), null }, { typeof(SpriteSheet), null },
                                                                  { typeof(SpriteFont), null }, { typeof(SpriteDrawer), null } };
        }

    }
}
