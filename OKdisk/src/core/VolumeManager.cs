using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// The registered volumes, kept in the registry under <see cref="OKdisk.REGKEY"/>, and the
    /// card-removal actions of the volumes mounted with a card
    /// </summary>
    public class VolumeManager : IEnumerable<Volume>
    {
        /// <summary>
        /// Asks (if askFirst) and unmounts a volume whose card was removed; called on the slot
        /// monitor's thread
        /// </summary>
        public delegate void AutoUnmount(Volume v, bool askFirst);

        /// <summary>
        /// One value per volume: the name is the image file, the data the drive letter
        /// </summary>
        private const string VOLUMES_KEY = OKdisk.REGKEY + @"\Volumes";

        private AutoUnmount _autoUnmount;
        private List<Volume> _volumes = new List<Volume>();
        /// <summary>
        /// The slot of the card each volume was mounted with
        /// </summary>
        private Dictionary<Volume, Slot> _usedSlots = new Dictionary<Volume, Slot>();
        private SlotEventMonitor _monitor;

        /// <summary>
        /// Loads the registered volumes; one that does not load is kept with its error set
        /// </summary>
        public VolumeManager(AutoUnmount autoUnmount)
        {
            _autoUnmount = autoUnmount;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(VOLUMES_KEY))
                {
                    if (key != null)
                    {
                        foreach (string fileName in key.GetValueNames())
                        {
                            Volume v = new Volume(((string)key.GetValue(fileName))[0], fileName);
                            try
                            {
                                v.reload();
                            }
                            catch (OKdiskException)
                            {
                            }
                            _volumes.Add(v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is OKdiskException) throw;
                throw new OKdiskException(OKdiskException.Type.REGISTRY, ex);
            }
            _volumes.Sort((a, b) => a.drive.CompareTo(b.drive));
        }

        public IEnumerator<Volume> GetEnumerator()
        {
            return _volumes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The volumes mounted now, as a list of their own
        /// </summary>
        public IEnumerable<Volume> mountedVolumes()
        {
            return _volumes.FindAll(v => !v.error && v.mounted);
        }

        public void addVolume(Volume v)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(VOLUMES_KEY))
                {
                    key.SetValue(v.fileName, v.drive.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.REGISTRY, ex);
            }
            _volumes.Add(v);
            _volumes.Sort((a, b) => a.drive.CompareTo(b.drive));
        }

        public void removeVolume(Volume v)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(VOLUMES_KEY))
                {
                    key.DeleteValue(v.fileName, false);
                }
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.REGISTRY, ex);
            }
            _volumes.Remove(v);
            lock (_usedSlots)
            {
                _usedSlots.Remove(v);
            }
        }

        /// <summary>
        /// Bit n is set when the drive letter 'A' + n belongs to a registered volume
        /// </summary>
        public uint getUsedLettersMask()
        {
            uint mask = 0;
            foreach (Volume v in _volumes)
            {
                mask |= 1u << (char.ToUpperInvariant(v.drive) - 'A');
            }
            return mask;
        }

        public bool isFileNameUsed(string fullPath)
        {
            return _volumes.Exists(v => string.Equals(v.fileName, fullPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Remembers the card a volume was just mounted with (null: mounted with a password),
        /// for its card-removal action
        /// </summary>
        public void volumeMounted(Volume v, Slot usedSlot)
        {
            lock (_usedSlots)
            {
                if (usedSlot == null)
                {
                    _usedSlots.Remove(v);
                    return;
                }
                _usedSlots[v] = usedSlot;
                // the slot monitor starts after the manager is made, so it is joined here
                if (_monitor == null && OKdisk.SlotMonitor != null)
                {
                    _monitor = OKdisk.SlotMonitor;
                    _monitor.CardRemoved += new SlotEventHandler(cardRemoved);
                }
            }
        }

        /// <summary>
        /// Carries out the card-removal action of the volumes still mounted with the card
        /// </summary>
        private void cardRemoved(Slot slot)
        {
            List<Volume> removed = new List<Volume>();
            lock (_usedSlots)
            {
                foreach (KeyValuePair<Volume, Slot> e in _usedSlots)
                {
                    if (e.Value == slot)
                    {
                        removed.Add(e.Key);
                    }
                }
            }
            foreach (Volume v in removed)
            {
                if (!v.mounted)
                {
                    lock (_usedSlots)
                    {
                        _usedSlots.Remove(v);
                    }
                }
                else if (v.cardRemovalAction != CardRemovalAction.NOTHING)
                {
                    _autoUnmount(v, v.cardRemovalAction == CardRemovalAction.ASK);
                }
            }
        }
    }
}
