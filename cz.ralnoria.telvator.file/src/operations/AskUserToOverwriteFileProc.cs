namespace cz.ralnoria.telvator.file.operations
{
	/// <summary>
	/// Delegate method representing a procedure that asks user to confirm file overwritting.
	/// </summary>
	/// <param name="fullPath">Absolute path to file</param>
	/// <param name="useForAllFiles">If true, does not prompt the user next X times (decided by user).</param>
	/// <returns>User's response</returns>
	public delegate bool AskUserToOverwriteFileProc(string fullPath, out bool useForAllFiles);
}
