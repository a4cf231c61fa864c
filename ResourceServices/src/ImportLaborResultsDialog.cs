using TalvoNix.UserInterface;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// Shows the list of labor resources the import will leave unchanged; Success tells the caller
    /// whether to continue.
    /// </summary>
    public class ImportLaborResultsDialog : MergeResultsForm
    {
        /// <summary>
        /// Stays false if the form is closed any way other than OK, so the caller then stops.
        /// </summary>
        public bool Success = false;
        PrintDialog mDlgPrint;
        PrintDocument mErrorDoc;
        /// <summary>
        /// Lines longer than this many characters are split across several printed lines.
        /// </summary>
        const int PRINT_CHAR_NUMBER = 100;

        /// <summary>
        /// The rest of a long line that did not fit on the previous page.
        /// </summary>
        string mPendingLine;

        System.IO.StringReader mStringReader;       
        
        public ImportLaborResultsDialog() : base()
        {            
            btnOk.Click += new System.EventHandler(btnOk_Click);
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            btnPrint.Click += new EventHandler(btnPrint_Click);

            // printDialog 설정
            mDlgPrint = new PrintDialog();
            Utility.ConfigurePrintDialog(mDlgPrint);

            // printDocument 객체 생성
            mErrorDoc = new PrintDocument();
            // 인쇄페이지 단위로 이벤트 실행
            mErrorDoc.PrintPage += new PrintPageEventHandler(mErrorDoc_PrintPage);
        }

        private void btnOk_Click( object sender, EventArgs e )
        {
            Success = true;
            Close();
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            Success = false;
            Close();		
        }

        public string Message
        {
            set
            {
                txtMessage.Text = value;
            }
        }

        // HDEV-3502, 오류 현황 출력 이벤트
        private void btnPrint_Click(object sender, System.EventArgs e)
        {
            // 프린트 문서 지정
            mDlgPrint.Document = mErrorDoc;

            // 프린트 페이지 단위로 나누어 표현됨.
            string strTotalErrorText = txtMessage.Text;
            // A fresh reader per print job; PrintPage keeps reading from it across pages, so it
            // must be reset here or a second print would start at the end.
            mStringReader = new System.IO.StringReader( strTotalErrorText );
            mPendingLine = null;
            
            if (mDlgPrint.ShowDialog() == DialogResult.OK)
            {
                mErrorDoc.Print();
            }
        }

        // HDEV-3502, 오류현황보고서 출력.
        private void mErrorDoc_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Float because the page height divided by the font height is rarely whole; the loop
            // compares an int count against it.
            float fPrintLinNum = 0;
            float yPos = 0;
            int lineCount = 0;
            
            // Left, Top 의 시작여백을 설정합니다.
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            
            string strErrorLine = null;

            // 프린트 하고자 하는 폰트 설정.
            Font printFont = new System.Drawing.Font( "Tahoma", txtMessage.Font.Size );

            using( System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush( System.Drawing.Color.Black ) )
            {
                // 페이지의 높이를 폰트의 높이로 나누면 라인수가 됩니다.
                fPrintLinNum = ev.MarginBounds.Height / printFont.GetHeight( ev.Graphics );

                // 페이지 라인수보다 적거나 문자가 존재 하면 반복
                while( lineCount < fPrintLinNum && ((strErrorLine = mPendingLine ?? mStringReader.ReadLine()) != null) )
                {
                    mPendingLine = null;
                    // Each chunk of a long line uses one printed line, so a 250-character line
                    // takes three lines: 100, 100 and 50.
                    if( strErrorLine.Length > PRINT_CHAR_NUMBER )
                    {
                        // 문서 가로폭에 맞춰 PRINT_CHAR_NUMBER만큼 끊어서 출력해준다.
                        for( int i = 0; i < strErrorLine.Length; i += PRINT_CHAR_NUMBER )
                        {
                            if( lineCount >= fPrintLinNum )
                            {
                                mPendingLine = strErrorLine.Substring( i );
                                break;
                            }
                            yPos = topMargin + ( lineCount * printFont.GetHeight( ev.Graphics ) );
                            // The last chunk is shorter than PRINT_CHAR_NUMBER, so only the
                            // remaining characters are taken.
                            if( i + PRINT_CHAR_NUMBER > strErrorLine.Length )
                            {
                                ev.Graphics.DrawString( strErrorLine.Substring( i, strErrorLine.Length - i ), printFont, myBrush, leftMargin, yPos, new StringFormat() );
                            }
                            else
                            {
                                ev.Graphics.DrawString( strErrorLine.Substring( i, PRINT_CHAR_NUMBER ), printFont, myBrush, leftMargin, yPos, new StringFormat() );
                            }

                            // Chunks that do not fit on this page are kept and printed on the next page.
                            lineCount++;
                        }

                    }
                    else
                    {
                        // 왼쪽 코너부터 1줄씩 문서를 출력한다.
                        yPos = topMargin + ( lineCount * printFont.GetHeight( ev.Graphics ) );
                        ev.Graphics.DrawString( strErrorLine, printFont, myBrush, leftMargin, yPos, new StringFormat() );
                        lineCount++;
                    }
                }

                // m_strErrorLine 의 값이 null 값이 아니면 recursive 하게 다시 호출합니다.
                // 같은 MergeResultsForm 의 오류현황표에서 인쇄 작업을 반복하기 때문에 else문은 꼭 필요합니다.
                if( strErrorLine != null )
                {
                    // A non-null line here was read but its page was full, so it is not drawn and
                    // the next page starts with the line after it.
                    ev.HasMorePages = true;
                }
                else
                {
                    ev.HasMorePages = false;
                }
            }
        }
    }
}
