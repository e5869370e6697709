/*
 * Gives one section of a header a property-style view. It keeps only the provider and a section
 * number, and every get or set goes straight to the matching provider method. Nothing is cached,
 * so reads always show the provider's current data; after a section is removed, the same number
 * may point at a different section.
 */
namespace PeLibNet.PeHeader
{
    public class PeHeaderSection
    {
        ISectionDataProvider header_;
        /// <summary>
        /// The number is not range-checked here; it goes unchanged to every provider call.
        /// </summary>
        int sectionNumber_;

        public PeHeaderSection(ISectionDataProvider header, int sectionNumber)
        {
            header_ = header;
            sectionNumber_ = sectionNumber;
        }

        /// <summary>
        /// Reads and writes the name through the provider, which handles any length limit and
        /// padding.
        /// </summary>
        public string Name
        {
            get { return header_.GetSectionName(sectionNumber_); }
            set { header_.SetSectionName(sectionNumber_, value); }
        }

        public int VirtualSize
        {
            get { return header_.GetVirtualSize(sectionNumber_); }
            set { header_.SetVirtualSize(sectionNumber_, value); }
        }

        public int VirtualAddress
        {
            get { return header_.GetVirtualAddress(sectionNumber_); }
            set { header_.SetVirtualAddress(sectionNumber_, value); }
        }

        public int SizeOfRawData
        {
            get { return header_.GetSizeOfRawData(sectionNumber_); }
            set { header_.SetSizeOfRawData(sectionNumber_, value); }
        }

        public int PointerToRawData
        {
            get { return header_.GetPointerToRawData(sectionNumber_); }
            set { header_.SetPointerToRawData(sectionNumber_, value); }
        }

        public int PointerToRelocations
        {
            get { return header_.GetPointerToRelocations(sectionNumber_); }
            set { header_.SetPointerToRelocations(sectionNumber_, value); }
        }

        public int PointerToLinenumbers
        {
            get { return header_.GetPointerToLinenumbers(sectionNumber_); }
            set { header_.SetPointerToLinenumbers(sectionNumber_, value); }
        }

        public int NumberOfRelocations
        {
            get { return header_.GetNumberOfRelocations(sectionNumber_); }
            set { header_.SetNumberOfRelocations(sectionNumber_, value); }
        }

        public int NumberOfLinenumbers
        {
            get { return header_.GetNumberOfLinenumbers(sectionNumber_); }
            set { header_.SetNumberOfLinenumbers(sectionNumber_, value); }
        }

        public int Characteristics
        {
            get { return header_.GetCharacteristics(sectionNumber_); }
            set { header_.SetCharacteristics(sectionNumber_, value); }
        }
    }
}
