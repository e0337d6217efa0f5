namespace AccredGenerator.enums
{
    /// <summary>
    /// Values are declared as int; keep the order if numbers are stored.
    /// </summary>
    public enum PrintingType : int
	{
        NormalPrinting,
		EJournalXPSFile,
		EJournalHardCopy,
		/// <summary>
		/// Directly Generate E-Journal
		/// </summary>
		EJournalTextFile,
	}
}
