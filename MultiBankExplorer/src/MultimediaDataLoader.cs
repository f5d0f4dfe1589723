using System.Collections;
using System.IO;

using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;

namespace MultiBankExplorer
{
    /// <summary>
    /// Takes media files out of the books into the temporary folder, and keeps the file names of
    /// the shown entry's images, audios and videos.
    /// </summary>
    class MultimediaDataLoader
    {
        private ArrayList imagesFileNamesList = new ArrayList();
        private ArrayList audiosFileNamesList = new ArrayList();
        private ArrayList videosFileNamesList = new ArrayList();

        internal ArrayList ImagesFileNamesList { get { return imagesFileNamesList; } }
        internal ArrayList AudiosFileNamesList { get { return audiosFileNamesList; } }
        internal ArrayList VideosFileNamesList { get { return videosFileNamesList; } }

        /// <summary>
        /// Writes the media file fileName, found in the media indexes of the book bookFileName, to
        /// MbeSettings.TemporaryDir; a name the book does not hold writes nothing. tag names the
        /// entry tag that asked for it (I, TO, TOP, VID, A, C).
        /// </summary>
        internal void CreateAndLoadMultimediaFile(string fileName, string tag, string bookFileName)
        {
            Keyword keyword = MbeApp.appSearcher.MultimediaIndexSearch(bookFileName, fileName);
            if (keyword == null)
                return;

            byte[] data;
            using (FileStream stream = new FileStream(bookFileName, FileMode.Open, FileAccess.Read))
            {
                stream.Seek(keyword.DataPos, SeekOrigin.Begin);
                data = new BinaryReader(stream).ReadBytes((int)keyword.DataLen);
            }

            Directory.CreateDirectory(MbeSettings.TemporaryDir);
            File.WriteAllBytes(MbeSettings.TemporaryDir + fileName,
                Utility.ByteArrayDecrypt(data, keyword.DataPos / Searcher.BlockSize, keyword.DataLen));
        }
    }
}
