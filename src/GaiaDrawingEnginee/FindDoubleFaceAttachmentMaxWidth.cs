/*
 * Returns the largest Specification.Width among the attachments, starting from 0, so an empty list
 * or one with no positive width gives 0.
 */
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee
{
    public static class FindDoubleFaceAttachmentMaxWidth
    {
        public static int FindMaxWidth(List<DoubleFaceAttachment> attachments)
        {
            int maxWidth = 0;
            foreach (var attachment in attachments)
            {
                if (attachment.Specification.Width > maxWidth)
                {
                    maxWidth = attachment.Specification.Width;
                }
            }
            return maxWidth;
        }
    }
}
