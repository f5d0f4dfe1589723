/*
 * Pairs a video file name with the title shown for it; both are set only through the constructor,
 * since neither property has a setter.
 */
#region using directives


#endregion

namespace MultiBankExplorer.Data
{
    class DisplayedVideo
    {
        private string fileName;

        internal string FileName
        {
            get { return fileName; }
        }
        private string videoTitle;

        internal string VideoTitle
        {
            get { return videoTitle; }
        }

        internal DisplayedVideo(string fileName, string videoTitle)
        {
            this.fileName = fileName;
            this.videoTitle = videoTitle;
        }
    }
}
