/*
 * Loads a PE image's headers from a file path in one constructor call. The MZ header is read
 * first, because its AddressOfPeHeader gives the file offset at which the PE header is read. The
 * PE header then locates the export directory.
 */
using PeLibNet.PeHeader;
using PeLibNet.MzHeader;

namespace PeLibNet
{
    public class PeFile32
    {
        private string filename;
        private PeLibNet.MzHeader.MzHeader mzHeader;
        private PeHeader32 peHeader;
        private ExportDirectory expDir;

        public PeFile32 (string filename)
        {
            this.filename = filename;
            mzHeader = new PeLibNet.MzHeader.MzHeader();
            mzHeader.Read (filename);
            peHeader = new PeHeader32 ();
            peHeader.Read (filename, mzHeader.AddressOfPeHeader);

            // Both the export RVA and size must be nonzero; otherwise expDir stays null and the
            // ExportDirectory property returns null.
            if(peHeader.IddExportRva != 0 && peHeader.IddExportSize != 0)
            {
                expDir = new ExportDirectory();   
                // The RVA is turned into a file offset through the PE header before reading.
                expDir.Read(filename, peHeader.RvaToOffset(peHeader.IddExportRva), peHeader.IddExportSize, peHeader);
            }
        }   
       
        public string Filename
        {
            get { return filename; }
        }

        public PeLibNet.MzHeader.MzHeader MzHeader
        {
            get { return mzHeader; }
        }

        public PeHeader32 PeHeader
        {
            get { return peHeader; }
        }        

        public ExportDirectory ExportDirectory
        {
            get { return expDir; }
        }
    }
}
