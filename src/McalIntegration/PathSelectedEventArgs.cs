using System;


namespace McalIntegration
{
    /// <summary>
    /// This class handles the events set by other classes.
    /// </summary>
    public class PathSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Path is the folder picked or typed; Name is the label text of the selector that raised
        /// it.
        /// </summary>
        public string Path { get; set; }
        public string Name { get; set; }
    }
}
