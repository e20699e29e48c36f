using System.ComponentModel;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// Represents an ongoing conversion of a volume to another volume
    /// </summary>
    public class Convertor
    {
        /// <summary>
        /// Information about encryption/conversion status
        /// </summary>
        private Driver.ConvertStatus _status;

        /// <summary>
        /// The progress of the conversion
        /// </summary>
        public int percent { get { return _status.percent; } }
        /// <summary>
        /// Whether the conversion is running
        /// </summary>
        public bool inProgress { get { return _status.working; } }
        /// <summary>
        /// The error which occurred duting the conversion
        /// </summary>
        public Win32Exception error { get { return _status.error; } }

        /// <summary>
        /// Creates a new convertor
        /// </summary>
        internal Convertor()
        {
            // Takes an initial status snapshot; the caller is expected to have started the
            // conversion already.
            _status = Driver.instance.convertQuery();
        }

        /// <summary>
        /// Stops the conversion
        /// </summary>
        public void cancel()
        {
            // Both cancel and update act only while the last snapshot says working; once stopped,
            // the status is frozen.
            if (_status.working)
            {
                Driver.instance.convertCancel();
            }
        }

        /// <summary>
        /// Updates the information about encryption/conversion status
        /// </summary>
        public void update()
        {
            if (_status.working)
            {
                _status = Driver.instance.convertQuery();
            }
        }
    }
}
