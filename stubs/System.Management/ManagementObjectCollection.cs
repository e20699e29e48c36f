// Stand-in for System.Management.ManagementObjectCollection: the result of a stand-in WMI query
// (see ManagementObjectSearcher.cs).
using System.Collections;

namespace System.Management
{
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private ManagementObject[] objects;

        internal ManagementObjectCollection(ManagementObject[] objects)
        {
            this.objects = objects;
        }

        public int Count
        {
            get { return objects.Length; }
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        // Nothing is held here; WMI's collection releases its enumerator, not the objects it gave.
        public void Dispose()
        {
        }
    }
}
