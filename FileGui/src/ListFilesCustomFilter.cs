/*
 * Callback type that receives a list of path strings and returns an object array.
 */
using System.Collections.Generic;

namespace cz.ralnoria.telvator.file
{
	public delegate object [] ListFilesCustomFilter(List<string> result);
}
