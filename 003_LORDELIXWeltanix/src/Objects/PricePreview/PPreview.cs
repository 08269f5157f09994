/*
 * Holds the manufacturers of a price preview and builds the tree from manufacturer to program on
 * demand.
 */
namespace LORDELIX.Weltanix.Objects.PricePreview
{
    /* PPreview */
    public class PPreview
    {
        /// <summary>
        /// Default
        /// </summary>
        public PPreview()
        {
            // Init the List
            Manufacturer = new ManufacturerList();
        }

        public ManufacturerList Manufacturer { get; set; }
        public string GPrice { get; set; }


        /// <summary>
        /// Finds or creates the manufacturer and then the program, both matched ignoring case, so
        /// calling it with "Main"/"Alpha" and again with "MAIN"/"alpha" returns the same Program.
        /// </summary>
        public Program AddProgram(string manufacturerName, string programName)
        {
            // get the manufacturer or init a new one
            Manufacturer manufacturer = Manufacturer.Get(manufacturerName);
            if (manufacturer == null)
            {
                manufacturer = new PricePreview.Manufacturer(manufacturerName);
                Manufacturer.Add(manufacturer);
            }

            Program prog = manufacturer.Programs.Get(programName);
            if(prog == null)
            {
                prog = new Program(programName);
                manufacturer.Programs.Add(prog);
            }

            return prog;
        }
    }
}
