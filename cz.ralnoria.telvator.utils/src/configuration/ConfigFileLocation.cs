/*
 * Enumerates where a configuration file is looked up: per user, all users, either, an absolute
 * path or the working directory.
 */
using Microsoft.Win32;

namespace cz.ralnoria.telvator.utils.configuration
{
    public enum ConfigFileLocation
    {
        CurrentUserOrAllUsers,
        AllUsersOnly,
        CurrentUserOnly,
        FileNameIsAbsolutePath,
        WORKING_DIRECTORY
    }
}
