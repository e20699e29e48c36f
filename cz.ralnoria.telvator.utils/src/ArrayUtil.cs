using System;

namespace cz.ralnoria.telvator.utils
{
    public class ArrayUtil
    {
        /// <summary>
        /// Compares how two arrays are equal.
        /// </summary>
        /// <param name="a">array to check</param>
        /// <param name="b">array to check</param>
        /// <returns>true if arrays are the same.</returns>
        public static bool CompareEquals(Array a, Array b)
        {
            // Two null arrays are equal; one null array equals nothing.
            if (a == null || b == null)
            {
                return a == null && b == null;
            }

            if (a.Length != b.Length)
            {
                return false;
            }

            // Only one-dimensional arrays work here, because GetValue(int) throws for others.
            // Elements are compared with Equals, so nested arrays compare by reference.
            for (int i = 0; i < a.Length; i++)
            {
                Object o1 = a.GetValue(i);
                Object o2 = b.GetValue(i);

                if (o1 == null || o2 == null)
                {
                    if (o1 != null || o2 != null)
                    {
                        return false;
                    }
                }
                else if (!o1.Equals(o2))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
