/*
 * Each indexer access returns a new PeHeaderSection bound to the shared provider and the given
 * number, without checking range.
 */
namespace PeLibNet.PeHeader
{
    public class SectionDirectory
    {
        ISectionDataProvider header_;

        public SectionDirectory(ISectionDataProvider header)
        {
            header_ = header;
        }

        public PeHeaderSection this[int sectionNumber]
        {
            get
            {
                return new PeHeaderSection(header_, sectionNumber);
            }
        }
    }
}
