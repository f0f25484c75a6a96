// Stand-in for the hessiancsharp client library (no package registry serves it): only the members
// the program calls. It POSTs a Hessian 1.0 call to the service's Uri and reads the reply: null,
// strings, lists (as ArrayList), maps filled into the method's return type by field name, and a
// fault thrown as an exception with the fault's message.
namespace hessiancsharp.client
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text;

    public class CHessianMethodCaller
    {
        private Uri uri;

        public CHessianMethodCaller(CHessianProxyFactory factory, Uri uri)
        {
            this.uri = uri;
        }

        public object DoHessianMethodCall(object[] args, MethodInfo method)
        {
            MemoryStream call = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(call, Encoding.UTF8);
            writer.Write(new byte[] { (byte) 'c', 1, 0 });
            this.WriteString(writer, 'm', method.Name, Encoding.UTF8.GetByteCount(method.Name));
            foreach (object arg in args)
            {
                if (arg == null)
                {
                    writer.Write((byte) 'N');
                }
                else
                {
                    this.WriteString(writer, 'S', (string) arg, ((string) arg).Length);
                }
            }
            writer.Write((byte) 'z');
            writer.Flush();

            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(this.uri);
            request.Method = "POST";
            request.ContentType = "application/x-hessian";
            request.ContentLength = call.Length;
            using (Stream body = request.GetRequestStream())
            {
                call.WriteTo(body);
            }
            using (WebResponse response = request.GetResponse())
            {
                BinaryReader reader = new BinaryReader(new BufferedStream(response.GetResponseStream()), Encoding.UTF8);
                if (reader.ReadByte() != 'r')
                {
                    throw new Exception("Not a Hessian reply");
                }
                reader.ReadBytes(2);
                byte tag = reader.ReadByte();
                if (tag == 'f')
                {
                    throw new Exception((string) this.ReadMap(reader, reader.ReadByte())["message"]);
                }
                return this.ReadValue(reader, tag, method.ReturnType);
            }
        }

        private void WriteString(BinaryWriter writer, char tag, string text, int length)
        {
            writer.Write((byte) tag);
            writer.Write((byte) (length >> 8));
            writer.Write((byte) length);
            writer.Write(Encoding.UTF8.GetBytes(text));
        }

        private int ReadLength(BinaryReader reader)
        {
            return (reader.ReadByte() << 8) | reader.ReadByte();
        }

        // Reads the optional type ('t') after a list or map tag, and returns the tag that follows.
        private byte SkipType(BinaryReader reader)
        {
            byte tag = reader.ReadByte();
            if (tag == 't')
            {
                reader.ReadChars(this.ReadLength(reader));
                tag = reader.ReadByte();
            }
            return tag;
        }

        // Reads key and value pairs, the first key's tag given, up to the closing 'z'.
        private Hashtable ReadMap(BinaryReader reader, byte tag)
        {
            Hashtable map = new Hashtable();
            for (; tag != 'z'; tag = reader.ReadByte())
            {
                object key = this.ReadValue(reader, tag, typeof(object));
                map[key] = this.ReadValue(reader, reader.ReadByte(), typeof(object));
            }
            return map;
        }

        private object ReadValue(BinaryReader reader, byte tag, Type type)
        {
            switch ((char) tag)
            {
                case 'N':
                    return null;
                case 'S':
                case 's':
                    // 's' is a chunk that more of the string follows; the lengths count characters.
                    StringBuilder text = new StringBuilder();
                    while (tag == 's')
                    {
                        text.Append(reader.ReadChars(this.ReadLength(reader)));
                        tag = reader.ReadByte();
                    }
                    return text.Append(reader.ReadChars(this.ReadLength(reader))).ToString();
                case 'V':
                    ArrayList list = new ArrayList();
                    tag = this.SkipType(reader);
                    if (tag == 'l')
                    {
                        // The list's length is not needed: its end is the 'z'.
                        reader.ReadBytes(4);
                        tag = reader.ReadByte();
                    }
                    for (; tag != 'z'; tag = reader.ReadByte())
                    {
                        list.Add(this.ReadValue(reader, tag, typeof(object)));
                    }
                    return list;
                case 'M':
                    Hashtable map = this.ReadMap(reader, this.SkipType(reader));
                    if (type == typeof(object))
                    {
                        return map;
                    }
                    object result = Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in map)
                    {
                        FieldInfo field = type.GetField((string) entry.Key);
                        if (field != null)
                        {
                            field.SetValue(result, entry.Value);
                        }
                    }
                    return result;
                default:
                    throw new Exception("Unknown Hessian tag '" + (char) tag + "'");
            }
        }
    }
}
