namespace cz.ralnoria.telvator.file.operations
{
	/// <summary>
	/// Delegate method representing a procedure that confirms file overwritting.
	/// </summary>
	/// <param name="fullPath">Absolute path to file</param>
	/// <returns>Confirmation</returns>
	public delegate bool ConfirmFileOverwriteProc(string fullPath);
}
