/*
 * Thin static wrapper over LitJson.JsonMapper that adds custom type conversions. The static
 * constructor registers them once, and C# runs it before ToObject or ToJson is first called
 * through this class.
 */
using System;

public class JsonMapper {

    #region Public Methods

    public static T ToObject<T> (string json)  
    {
        return LitJson.JsonMapper.ToObject<T>(json);
    }

    public static string ToJson (System.Object obj)  
    {
        return LitJson.JsonMapper.ToJson(obj);
    }

    #endregion

    /// <summary>
    /// float is written as a double and decimal as text. On reading, doubles convert to float, ints
    /// widen to long and strings parse to decimal, e.g. a JSON 2.5 read into a float field yields
    /// 2.5f.
    /// </summary>
    static JsonMapper () 
    {
        LitJson.JsonMapper.RegisterExporter<float>(
            delegate(float obj, LitJson.JsonWriter writer) {
                writer.Write(System.Convert.ToDouble(obj));
            }
        );
        LitJson.JsonMapper.RegisterExporter<decimal>(
            delegate(decimal obj, LitJson.JsonWriter writer) {
                writer.Write(System.Convert.ToString(obj));
            }
        );
        LitJson.JsonMapper.RegisterImporter<double, float>(
            delegate(double input) {
                return System.Convert.ToSingle(input);
            }
        );
        LitJson.JsonMapper.RegisterImporter<int, long>(
            delegate(int input) {
                return System.Convert.ToInt64(input);
            }
        );
        LitJson.JsonMapper.RegisterImporter<string, decimal>(
            delegate(string input) {
                return System.Convert.ToDecimal(input);
            }
        );
    }
}
