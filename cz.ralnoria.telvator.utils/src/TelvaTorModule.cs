namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// One file of the installation, as the module list reports it.
    /// </summary>
    public class TelvaTorModule
    {
        public string FileName { get; set; }
        public bool Present { get; set; }
        public string Version { get; set; }
        public string BitVersion { get; set; }
        public string TimeStamp { get; set; }
    }
}
