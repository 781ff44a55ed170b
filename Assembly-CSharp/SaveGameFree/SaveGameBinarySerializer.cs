using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace SaveGameFree
{
    /// <summary>
    /// Formats.Binary: BinaryFormatter keeps private fields, which the Save_ records rely on. The
    /// engine's Vector3 and Quaternion are not serializable, so surrogates write their x, y, z and w.
    /// </summary>
    public class SaveGameBinarySerializer : ISerializer
    {
        public void Serialize(object obj, string filePath)
        {
            using (FileStream stream = File.Create(filePath))
            {
                Formatter().Serialize(stream, obj);
            }
        }

        public T Deserialize<T>(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                return (T)Formatter().Deserialize(stream);
            }
        }

        private static BinaryFormatter Formatter()
        {
            SurrogateSelector selector = new SurrogateSelector();
            StreamingContext context = new StreamingContext(StreamingContextStates.All);
            selector.AddSurrogate(typeof(Vector3), context, new EngineSurrogate());
            selector.AddSurrogate(typeof(Quaternion), context, new EngineSurrogate());
            return new BinaryFormatter(selector, context);
        }

        /// <summary>
        /// Writes a Vector3 as x, y and z, and a Quaternion as x, y, z and w.
        /// </summary>
        private class EngineSurrogate : ISerializationSurrogate
        {
            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
                if (obj is Vector3 v)
                {
                    info.AddValue("x", v.x);
                    info.AddValue("y", v.y);
                    info.AddValue("z", v.z);
                    return;
                }
                Quaternion q = (Quaternion)obj;
                info.AddValue("x", q.x);
                info.AddValue("y", q.y);
                info.AddValue("z", q.z);
                info.AddValue("w", q.w);
            }

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                float x = info.GetSingle("x"), y = info.GetSingle("y"), z = info.GetSingle("z");
                if (obj is Vector3) return new Vector3(x, y, z);
                return new Quaternion(x, y, z, info.GetSingle("w"));
            }
        }
    }
}
