namespace Solo.PrinterUI.UIServiceLayer
{
    using Solo.PrinterUI.PrinterUIModel;
    using Solo.PrinterUI.PrinterServiceLayer;

    public class PrinterItemService
    {
       
        #region Members - private, internal

        private PrinterItem printerItem;

        #endregion 

        #region Properties

        /// <summary>
        /// Gets a flag indicating whether this object is being used while in design mode
        /// </summary>
        public bool DesignMode { get; set; }
        
        #endregion

        #region Construction - PrinterItemService()
        /// <summary>
        /// Default constructor
        /// </summary>
        public PrinterItemService()
        {
            DesignMode = false;
        }

        #endregion 

        #region Methods - Services
        /// <summary>
        /// Gets a PrinterItem
        /// </summary>
        /// <returns><see cref="PrinterItem"/></returns>
        public PrinterItem GetPrinterItem()
        {
            ISoloPrinterService service;

            // Design mode swaps in a design-time printer service so the panel can render without a
            // live printer connection.
            if (DesignMode)
            {
                service = new DesignSoloPrinterService();
            }
            else
            {
                service = new SoloPrinterService();
            }

            // Each call builds a new PrinterItem and overwrites the cached field, so callers
            // holding an earlier item keep a separate instance.
            printerItem = new PrinterItem(new Printer(service));
            return printerItem;
        }
        #endregion
    }
}
