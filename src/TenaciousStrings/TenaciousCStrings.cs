/*
 * Turns a string into a byte array with one byte per UTF-16 char, logging the error and returning
 * an empty array if the conversion loop throws.
 */
using System;
using TelnoNia;

namespace TenaciousStrings
{
    public class TenaciousCStrings
    {
        public byte[] CreateStringByteArray(string word)
        {
            char[] orig = word.ToCharArray();

            try
            {
                byte[] toWrite = new byte[orig.Length];

                for (int i = 0; i < orig.Length; i++)
                {
                    // The cast keeps only the low 8 bits in the default unchecked context, so 'A'
                    // (65) stays 65, while a char above 255 wraps.
                    toWrite[i] = (byte)orig[i];
                }
                return toWrite;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return new byte[0]; ;
        }
    }

}
