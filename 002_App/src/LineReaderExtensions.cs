/*
 * Adds a BinaryReader extension that reads characters one at a time until a line break. LF, CR and
 * CR LF each end a line.
 */
using System.Text;

internal static class LineReaderExtensions
{
    // BinaredData から １行読む
    public static string ReadLine(this System.IO.BinaryReader br)
    {
        System.Text.StringBuilder sb = new StringBuilder();
        bool bCR = false;
        while (!bCR)
        {
            char ch;
            try
            {
                ch = br.ReadChar();
            }
            catch
            {
                // Any exception from ReadChar ends input; null means nothing was left, otherwise
                // the partial last line is returned.
                if (sb.Length == 0)
                    return null;
                // ファイル終端の処理
                else
                    break;
            }

            switch (ch)
            {
            case '\n':
                bCR = true;
                break;
            case '\r':
                // Windows の初期データとの整合性確保
                if (br.PeekChar() == '\n')
                    br.ReadChar();  // 1文字読むが不使用
                bCR = true;
                break;          // 改行でループ終了
            default:
                sb.Append(ch);  // 改行以外
                break;
            }
        }
        return sb.ToString();
    }
}
