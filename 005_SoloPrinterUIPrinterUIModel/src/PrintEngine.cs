/*
 * Copies a print engine's service-layer report into a plain, settable model, keeping volumes in
 * cubic inches.
 */
using Solo.PrinterUI.PrinterServiceLayer;

namespace Solo.PrinterUI.PrinterUIModel
{

	public class PrintEngine
	{
		public string Identifier { get; set; }
		public double InitialVolumeCubicInches { get; set; }
		public double RemainingVolumeCubicInches { get; set; }
		public string MaterialName { get; set; }
		public string MaterialDescription { get; set; }

		public PrintEngine(PrintEngineInfo printEngineInfo)
		{
			Identifier = printEngineInfo.Identifier;
			InitialVolumeCubicInches = printEngineInfo.EngineOriginalCapacity;
			RemainingVolumeCubicInches = printEngineInfo.MaterialRemaining;
			// Names cross over: MaterialName takes the service's MaterialType, and
			// MaterialDescription takes its MaterialName.
			MaterialName = printEngineInfo.MaterialType;
			MaterialDescription = printEngineInfo.MaterialName;			
		}
	}

}
