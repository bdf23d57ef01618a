/*
 * Mutable description of a message attachment, with a member-by-member copy.
 */
namespace Quadevel.Core.Domain.Messages
{
    public class Attachment
    {
        public string CustomType { get; set; }
        public string Url { get; set; }
        public string Preview { get; set; }
        public string Format { get; set; }
        public string Orientation { get; set; }
        public long Length { get; set; }

        public Attachment()
        {
        }

        public Attachment Copy()
        {
            // All six properties are strings or a long, so assigning properties on the copy leaves
            // the source unchanged.
            return new Attachment
            {
                CustomType = CustomType,
                Url = Url,
                Preview = Preview,
                Format = Format,
                Orientation = Orientation,
                Length = Length
            };
        }
    }
}
