/*
 * Demonstrates FastJson round trips in Start. It first serializes an ExampleClass with id 1234 and
 * a null name, logs the JSON, and deserializes it back. It then serializes a jagged int array
 * whose third element is null and casts the typed deserialization back to int[][][]. A private
 * recursive ToString prints arrays in braces with commas, and prints null as "null".
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace ExampleNS
{
    public class Example : MonoBehaviour
    {
        private class ExampleClass
        {
            public int id = 0;
            public string name = null;
        }

        void Start()
        {
            var o = new ExampleClass() { id = 1234 };
            var j = FastJson.Serialize(o);
            Debug.Log(j);
            FastJson.Deserialize<ExampleClass>(j);
            var a = FastJson.Serialize(new int[][][]
            {
                new int[][]
                {
                    new int[] { 1 },
                    new int[] { 2, 3 },
                },

                new int[][]
                {
                    new int[] { 4, 5, 6 },
                },

                null,
            });
            var v = (int [][][])FastJson.Deserialize(a, typeof(int [][][]));
        }

        /// <summary>
        /// Recurses into each element, so new int[][]{new[]{1}, new[]{2,3}} prints as {{1},{2,3}};
        /// values that are not arrays fall back to their own ToString.
        /// </summary>
        private string ToString(object o)
        {
            if (o == null)
            {
                return "null";
            }

            var sb = new StringBuilder();
            if (o.GetType().IsArray)
            {
                var array = (Array)o;

                sb.Append('{');
                for (var i = 0; i < array.Length; i++)
                {
                    if (i != 0)
                    {
                        sb.Append(',');
                    }

                    sb.Append(ToString(array.GetValue(i)));
                }
                sb.Append('}');
            }
            else
            {
                sb.Append(o.ToString());
            }

            return sb.ToString();
        }
    }
}
