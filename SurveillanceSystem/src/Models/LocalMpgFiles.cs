/*
 * Holds one file entry for data binding: a number, a file name, a transfer percentage, a transfer
 * state text and a size text. Each property raises a change notification when it is set through
 * the property. The constructor fills all five values and turns a byte count into megabytes shown
 * with two decimals.
 */
namespace SurveillanceSystem.Models
{
    public class LocalMpgFiles : ModelBase
    {
        private string selectMpgFileName;

        public string SelectMpgFileName
        {
            get { return selectMpgFileName; }
            set
            {
                selectMpgFileName = value;
                this.OnPropertyChanged("SelectMpgFileName");
            }
        }

        private string selectedNo;

        public string SelectedFileNo
        {
            get { return selectedNo; }
            set
            {
                selectedNo = value;
                OnPropertyChanged("SelectedFileNo");
            }
        }


        private int tranFilesPercent;

        public int TranFilesPercent
        {
            get { return this.tranFilesPercent; }
            set
            {
                this.tranFilesPercent = value;
                OnPropertyChanged("TranFilesPercent");
            }
        }

        private string fileLength;

        public string FileLength
        {
            get { return this.fileLength; }
            set
            {
                this.fileLength = value;
                OnPropertyChanged("FileLength");
            }
        }

        private string transFileState;

        public string TransFileState
        {
            get { return this.transFileState; }
            set
            {
                this.transFileState = value;
                OnPropertyChanged("TransFileState");
            }
        }

        public LocalMpgFiles(string selfileno, string selfilename, int transper, string transtate, float flength)
        {
            this.SelectedFileNo = selfileno;
            this.SelectMpgFileName = selfilename;
            // The percentage is written to the field, not the property, so unlike the other four
            // values no TranFilesPercent notification is raised here. Later updates through the
            // property do notify.
            this.tranFilesPercent = transper;
            this.TransFileState = transtate;
            // The byte count is divided by 1,048,576 and formatted with two decimals in the
            // current culture. For example, 5,242,880 gives 5.00 and 1,572,864 gives 1.50.
            this.FileLength = (flength / (1024 * 1024)).ToString("F2");
        }

    }
}
