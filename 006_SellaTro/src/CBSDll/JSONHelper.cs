using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// JSON与对象互转(DataContractJsonSerializer, UTF-8)
    /// </summary>
    public static class JSONHelper
    {
        /// <summary>
        /// 对象转JSON
        /// </summary>
        public static string ObjectToJSON(object obj)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.WriteObject(ms, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// JSON转对象: 空串或非法JSON返回default(T)(调用方据null判断非法JSON)
        /// </summary>
        public static T JSONToObject<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    return (T)serializer.ReadObject(ms);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("JSONToObject:" + ex.Message);
                return default(T);
            }
        }
    }
}
