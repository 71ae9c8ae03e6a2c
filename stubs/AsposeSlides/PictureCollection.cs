// Stands in for Aspose.Slides' picture collection: the images of a presentation, addressed by the index Add returns.
using System.Collections.Generic;

namespace Aspose.Slides
{
    public class PictureCollection
    {
        readonly List<Picture> pictures = new List<Picture>();

        public int Add(Picture picture)
        {
            pictures.Add(picture);
            return pictures.Count - 1;
        }

        internal Picture this[int index]
        {
            get { return pictures[index]; }
        }
    }
}
