/*
 * Carries what one X835Processor.Process call reports: how many transactions that call added, the
 * elapsed seconds, and the processor's file and practice ids, all filled in by its GetResult.
 */
namespace x12.EraParser
{
    public class ProcessorResult
    {
        public double NumberOfSeconds
        {
            get { return _numberOfSeconds; }
            set { this._numberOfSeconds = value; }
        }
        public int NumberOfRecords
        {
            get { return _numberOfRecords; }
            set { this._numberOfRecords = value; }
        }

       
        double _numberOfSeconds = 0.0D;
        int _numberOfRecords = 0;
        /// <summary>
        /// Both ids start at -1 until the processor copies its own values in.
        /// </summary>
        int _practiceId = -1;
        int _fileId = -1;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProcessorResult()
        {
            this._numberOfRecords = 0;
            this._numberOfSeconds = 0.0D;
        }

        public int PracticeId
        {
            get { return _practiceId; }
            set { this._practiceId = value; }
        }


        public int FileId
        {
             get { return _fileId; }
            set { this._fileId = value; }
        }
    }
}
