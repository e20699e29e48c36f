/*
 * Enumerates three card-removal behaviours: do nothing, ask, or unmount.
 */
using cz.ralnoria.telvator.disk.Properties;

namespace cz.ralnoria.telvator.disk.core {
    public enum CardRemovalAction { NOTHING, ASK, UNMOUNT };
}
