using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace App.Views
{
    internal sealed class PrintableViewer2 : DocumentViewer
    {
        private string pathName;
        private bool Pdf = true;

        // 생성자 
        public PrintableViewer2()
        {
            Language = XmlLanguage.GetLanguage("ko-KR");
        }

        public string GetJobName()
        {
            return pathName;
        }

        public void SetJobName(string str)
        {
            pathName = str;
        }

        public bool IsPrintEnabled()
        {
            return Pdf;
        }

        public void SetPrintEnabled(bool isPDF)
        {
            Pdf = isPDF;
        }

        // 출력 버튼 클릭 이벤트 
        protected override void OnPrintCommand()
        {
            bool b = true;
            if (IsPrintEnabled() == true)
            {
                System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
                if (pd.ShowDialog() == b)
                {
                    pd.PrintDocument(Document.DocumentPaginator, GetJobName());
                }
            }
        }
    }
}
