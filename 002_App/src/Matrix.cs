/*
 * Implements a dense matrix of doubles stored row-major in one flat array whose row stride is the
 * allocated column count, so the used size can shrink below the allocation without moving data.
 * Allocation and release update one static RunStatistics shared by every Matrix. Failures are
 * recorded there and in the matrix status, then shown through the static logger, marshalled onto
 * the WPF dispatcher when called off the UI thread. Methods that write a result first size their
 * destination through EnsureSize or Resize, then fill it element by element through bounds-checked
 * setters.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Zalsatra.Core.Io;

// ReSharper disable InconsistentNaming

/// <summary>
///     行列
/// </summary>
public sealed class Matrix
{
    /// <summary> 行列を割り振ったサイズ[最大サイズ(行)] </summary>
    private int allocatedRows;

    /// <summary> 行列を割り振ったサイズ[最大サイズ(列)] </summary>
    private int allocatedColumns;

    /// <summary> 行列の使用サイズ[使用サイズ(行)] </summary>
    private int rowCount;

    /// <summary> 行列の使用サイズ[使用サイズ(列)] </summary>
    private int columnCount;

    /// <summary> 行列の状態 </summary>
    private MatrixStatus status;

    /// <summary> 行列[行][列]の配列 </summary>
    private double[] elements;

    /// <summary> 行列の名前 </summary>
    private string name;
    #region 例外処理
    /// <summary>
    ///     例外エラー通知メソッド
    /// </summary>
    /// <param name="arrayMatrix">行列</param>
    /// <param name="state">エラー状態</param>
    /// <param name="msg">対象とする文字列</param>
    /// <returns>常にfalse</returns>
    private static bool ReportError(Matrix arrayMatrix, MatrixStatus state, string msg)
    {
        // Holds the chosen message so it can be passed into Dispatcher.Invoke through the
        // parameterless Report method when this runs off the UI thread.
        ErrorContext args = new ErrorContext();

        // 行列の状態を記録
        GetStatistics().SetSession(state);
        // The failure is recorded in the shared statistics session and on the matrix itself before
        // any message is built, so the status is set even when no logger is registered.
        arrayMatrix.status = state;

        // エラーメッセージを指定（メッセージ文字列が無い場合はエラー状態から決める）
        if (string.IsNullOrWhiteSpace(msg) == false)
        {
            args.message = msg;
        }
        else
        {
            // With no caller message, each listed status maps to its own message text; any other
            // status falls to the unknown-error text.
            switch (state)
            {
                case MatrixStatus.MAT_INVALIDBOUNDS:
                    args.message = MatrixMessages.InvalidBounds();
                    break;
                case MatrixStatus.MAT_NOMEMORY:
                    args.message = MatrixMessages.NoMemory();
                    break;
                case MatrixStatus.MAT_NOMATRIX:
                    args.message = MatrixMessages.NoMatrix();
                    break;
                case MatrixStatus.MAT_NODATA:
                    args.message = MatrixMessages.NoData();
                    break;
                case MatrixStatus.MAT_READERROR:
                    args.message = MatrixMessages.ReadError();
                    break;
                case MatrixStatus.MAT_WRITEERROR:
                    args.message = MatrixMessages.WriteError();
                    break;
                case MatrixStatus.MAT_DIMENSION:
                    args.message = MatrixMessages.DimensionMismatch();
                    break;
                case MatrixStatus.MAT_SINGULARITY:
                    args.message = MatrixMessages.Singularity();
                    break;
                case MatrixStatus.MAT_PRECLOST:
                    args.message = MatrixMessages.PrecisionLost();
                    break;
                default:
                    args.message = MatrixMessages.UnknownError();
                    break;
            }
        }

        // With no logger registered nothing is shown, but the status recorded above still stands.
        if (GetLogger() != null)
        {
            // The message must be shown on the WPF UI thread. Called there, it is shown directly;
            // otherwise the call is sent synchronously to the application dispatcher through
            // ErrorContext.Report.
            if (System.Windows.Application.Current.Dispatcher.CheckAccess() == true)
            {
                GetLogger().ShowMessage(LogLevel3.Error, args.message, null, null, MessageOptions.None);
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(args.Report));
            }
        }

        // return indication
        return false;
    }
    /// <summary>
    /// エラー記録メソッド
    /// </summary>
    /// <param name="arrayMatrix"></param>
    /// <param name="state"></param>
    /// <returns>常にfalse</returns>
    private static bool LogError(Matrix arrayMatrix, MatrixStatus state)
    {
        // Records the status as ReportError does, but only writes the status text to the log in a
        // looked-up format and shows no message. Callers return its false result as their own.
        GetStatistics().SetSession(state);
        arrayMatrix.status = state;

        Logger.Log(state.ToString(CacheDecoder.LookupString(1405707067)));

        // return indication
        return false;
    }
    #endregion
    #region プロパティ
    /// <summary>
    ///     User-Defined Indexer
    /// </summary>
    /// <param name="row">行</param>
    /// <param name="column">列</param>
    public double this[int row, int column]
    {
        get
        {
            // Both accessors go through the public bounds-checked methods. An index outside the
            // used rows or columns throws CalculationException2 instead of reaching stored data
            // past the used region.
            return GetElement(row, column);
        }
        set
        {
            SetElement(row, column, value);
        }
    }
    #endregion

    #region 通知先

    /// <summary> メッセージ通知先 </summary>
    private static IResolverFactory logger = null;
    #endregion
    /// <summary> 保存先の基準パス </summary>
    private static PathName formatSettings = new PathName(CacheDecoder.LookupString(1405773182)).Combine(CacheDecoder.LookupString(1405773175));
    #region 変数

    /// <summary> 行列の統計情報 </summary>
    private static readonly RunStatistics statistics = new RunStatistics();
    #endregion
    #region 行列設定メソッド

    /// <summary>
    /// 保存先の基準パス取得
    /// </summary>
    /// <returns>保存先の基準パス</returns>
    public static PathName GetFormatSettings()
    {
        // Returns the base path shared by every Matrix; Save resolves each target path against it.
        return formatSettings;
    }

    /// <summary>
    /// 保存先の基準パス設定
    /// </summary>
    /// <param name="settings">保存先の基準パス</param>
    public static void SetFormatSettings(PathName settings)
    {
        // Replaces the shared base path; later Save calls on any Matrix resolve against the new
        // value.
        formatSettings = settings;
    }
    #endregion
    #region 各種メソッド
    /// <summary>
    /// 行列の統計情報取得
    /// </summary>
    /// <returns>行列の統計情報</returns>
    public static RunStatistics GetStatistics()
    {
        // One RunStatistics instance serves every Matrix. Allocation tallies, the inversion
        // tolerance and check flag, and error sessions all live in it.
        return statistics;
    }

    /// <summary>
    /// メッセージ通知先取得
    /// </summary>
    /// <returns></returns>
    public static IResolverFactory GetLogger()
    {
        return Matrix.logger;
    }

    public static void SetLogger(IResolverFactory loggerObj)
    {
        // Registers the message target that ReportError uses for every Matrix; until one is set,
        // reported errors are recorded but not shown.
        Matrix.logger = loggerObj;
    }

    /// <summary>
    /// 使用最大行数アクセサメソッド
    /// </summary>
    /// <returns>行列配列の行の使用サイズ</returns>
    public int GetRows()
    {
        return this.rowCount;
    }

    /// <summary>
    /// 使用最大行数設定メソッド
    /// </summary>
    /// <param name="r">行列配列の行の使用サイズ</param>
    public void SetRows(int r)
    {
        // Only the allocated capacity limits the used row count. Lowering it keeps stored values
        // in place, because element offsets use the allocated column count as stride.
        if (r > this.allocatedRows)
        {
            throw new CalculationException2(string.Format(CacheDecoder.LookupString(1405773129), r, this.allocatedRows));
        }
        this.rowCount = r;
    }

    /// <summary>
    /// 使用最大列数アクセサメソッド
    /// </summary>
    /// <returns>行列配列の列の使用サイズ</returns>
    public int GetColumns()
    {
        return this.columnCount;
    }

    /// <summary>
    /// 使用最大列数設定メソッド
    /// </summary>
    /// <param name="c">行列配列の列の使用サイズ</param>
    public void SetColumns(int c)
    {
        // A used column count above the allocated column count is rejected. Lowering it moves no
        // data, since each row still starts at row × allocatedColumns.
        if (c > this.allocatedColumns)
        {
            throw new CalculationException2(string.Format(CacheDecoder.LookupString(1405772987), c, this.allocatedColumns));
        }
        this.columnCount = c;
    }

    /// <summary>
    /// 行列名アクセサメソッド
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        // A matrix with no name reports an empty string, never null, so callers can concatenate
        // the result directly.
        if (this.name != null)
        {
            return this.name;
        }

        return string.Empty;
    }

    /// <summary>
    /// 行列名を設定
    /// </summary>
    /// <param name="msg">行列名</param>
    public void SetName(string msg)
    {
        // Null is accepted here; GetName turns it into an empty string.
        this.name = msg;
    }

    /// <summary>
    /// 行列データの名前と、使用サイズ、先頭要素を文字へ変換
    /// </summary>
    /// <returns>名前、使用サイズ、先頭要素</returns>
    /// <remarks>デバッグ用</remarks>
    public override string ToString()
    {
        string str = string.Empty;
        // Builds the name, then the used rows and columns between looked-up separators. The first
        // stored element is added only when the used size is non-empty, since elements[0] then
        // exists.
        if (!string.IsNullOrWhiteSpace(this.GetName()))
        {
            str = this.GetName();
        }
        str += CacheDecoder.LookupString(1405708524) + this.GetRows() + CacheDecoder.LookupString(1405707037) + this.GetColumns() + CacheDecoder.LookupString(1405708516);
        if ((this.GetRows() > 0) && (this.GetColumns() > 0))
        {
            str = str + CacheDecoder.LookupString(1405699992) + this.elements[0].ToString(CacheDecoder.LookupString(1405701402)) + CacheDecoder.LookupString(1405682403);
        }
        return str;
    }
    #endregion
    #region 計算時刻メソッド
    /// <summary>
    /// 統計情報の初期化と計算時刻開始メソッド
    /// </summary>
    public static void InitializeStatistics()
    {
        // Zeroes every counter in the shared statistics and starts a new Stopwatch. The allocation
        // tallies restart from zero while existing matrices still hold storage, so a later Release
        // of one of them subtracts from the reset totals.
        RunStatistics math = GetStatistics();
        math.SetWriteCount(0L);
        math.SetReadCount(0L);
        math.SetByteCount(0L);
        math.SetElapsedTicks(0L);
        math.SetRetries(0);
        math.SetWarnings(0);
        math.SetErrors(0);
        math.SetPasses(0);
        math.SetSkipped(0);
        math.SetTimer(new Stopwatch());
        math.GetTimer().Start();
    }

    /// <summary>
    /// 統計情報の初期化と計算時刻開始メソッド
    /// </summary>
    public static void ResetStatistics()
    {
        // Has the same effect as InitializeStatistics, to which it forwards.
        InitializeStatistics();
    }
    #endregion
    #region 半部分コンストラクタ
    /// <summary>
    /// An empty matrix has no storage and a zero size; result-producing methods size it later
    /// through Resize or Allocate.
    /// </summary>
    public Matrix()
    {
    }

    public Matrix(string msg)
    {
        this.SetName(msg);
    }

    /// <summary>
    /// Allocates rows × columns zeroed elements at construction; a null name leaves GetName
    /// returning an empty string.
    /// </summary>
    public Matrix(int rows, int columns, string msg = null)
    {
        this.SetName(msg);
        this.Allocate(rows, columns);
    }
    #endregion
    #region 行列リソース割りあて
    /// <summary>
    /// 行列リソース割りあて
    /// </summary>
    /// <param name="rows"></param>
    /// <param name="columns"></param>
    /// <returns></returns>
    public bool Allocate(int rows, int columns)
    {
        // Release first removes the old storage's bytes and live count from the shared tallies, so
        // reallocating the same matrix does not count it twice.
        Release(this);

        // The runtime zero-fills the new array, so after Allocate every element reads 0.0 and
        // earlier contents are gone.
        this.elements = new double[rows * columns];

        // メモリ割りあてが出来ない場合はnullが入る
        if (this.elements == null)
        {
            return Matrix.ReportError(this, MatrixStatus.MAT_NOMEMORY, null);
        }

        // 行列の割り振りサイズと使用サイズを格納
        this.allocatedRows = rows;
        // Capacity and used size start out equal; Resize, SetRows and SetColumns may later lower
        // the used size without reallocating.
        this.rowCount = rows;
        this.allocatedColumns = columns;
        this.columnCount = columns;

        // 行列のメモリ状態ステータス
        this.status = MatrixStatus.MAT_OK;

        // 統計情報にサイズの加算
        int byteCount = columns * rows * 8;
        // Each double takes 8 bytes, so a 3 × 4 matrix adds 96 to the live byte count and to the
        // cumulative WriteCount.
        RunStatistics math = GetStatistics();
        math.SetByteCount(math.GetByteCount() + byteCount);

        // 統計情報に枚数の加算
        math.SetErrors(math.GetErrors() + 1);

        // 統計情報に累計サイズの加算
        math.SetWriteCount(math.GetWriteCount() + byteCount);
        // Retries counts every allocation ever made. Errors, raised just above and lowered in
        // Release, counts the matrices currently holding storage.
        math.SetRetries(math.GetRetries() + 1);

        // 統計情報に最大枚数の記録
        if (GetStatistics().GetErrors() > GetStatistics().GetWarnings())
        {
            // Warnings keeps the highest number of live allocations seen so far.
            GetStatistics().SetWarnings(GetStatistics().GetErrors());
        }

        // 統計情報に最大サイズの記録
        if (GetStatistics().GetByteCount() > GetStatistics().GetReadCount())
        {
            // ReadCount keeps the peak of the live byte total.
            GetStatistics().SetReadCount(GetStatistics().GetByteCount());
        }

        // 統計情報に最大の行列サイズの記録
        if (byteCount > GetStatistics().GetElapsedTicks())
        {
            // ElapsedTicks, Skipped and Passes hold the byte size, rows and columns of the largest
            // single allocation so far. A tie keeps the earlier one because the test is strictly
            // greater.
            GetStatistics().SetElapsedTicks(byteCount);
            GetStatistics().SetSkipped(rows);
            GetStatistics().SetPasses(columns);
        }

        // 正常終了
        return Matrix.Validate(this);
    }

    /// <summary>
    /// 行列リソース割りあて
    /// </summary>
    /// <param name="matrix"></param>
    /// <param name="rows"></param>
    /// <param name="columns"></param>
    /// <returns></returns>
    private static bool AllocateMatrix(Matrix matrix, int rows, int columns)
    {
        // Forwards to the instance Allocate, so the same release-then-allocate bookkeeping
        // applies.
        return matrix.Allocate(rows, columns);
    }
    #endregion
    #region 行列リソース開放処理
    /// <summary>
    /// 行列リソース開放処理
    /// </summary>
    private static bool Release(Matrix arrayMatrix)
    {
        // A matrix without storage is left untouched, so releasing twice does not subtract its
        // bytes or its count again.
        if (arrayMatrix.elements == null)
        {
            // 元々解放されているため処理を抜ける
            return true;
        }

        // データは解放、各種サイズは初期化
        arrayMatrix.elements = null;
        // Bytes are subtracted using the allocated size, not the used size, to match what Allocate
        // added. For example, a 3 × 4 allocation shrunk to 2 × 2 still removes 96 bytes.
        GetStatistics().SetByteCount(GetStatistics().GetByteCount() - arrayMatrix.allocatedRows * arrayMatrix.allocatedColumns * 8);
        RunStatistics math = GetStatistics();
        math.SetErrors(math.GetErrors() - 1);
        // Used sizes drop to zero while allocatedRows and allocatedColumns keep their old values;
        // the null elements array is what marks the released state.
        ResetDimensions(arrayMatrix);
        return true;
    }

    /// <summary>
    /// 使用サイズ初期化
    /// </summary>
    /// <param name="matrixMemory">対象行列</param>
    private static void ResetDimensions(Matrix matrixMemory)
    {
        // Setting both counts to zero always passes the capacity checks in SetColumns and SetRows.
        matrixMemory.SetColumns(0);
        matrixMemory.SetRows(0);
    }

    /// <summary>
    /// 使用サイズ初期化
    /// </summary>
    public void ResetDimensions()
    {
        // Empties the used size without freeing storage. A later Resize within capacity reuses the
        // same array and the values still in it.
        ResetDimensions(this);
    }
    #endregion
    #region 行列リソースリサイズ縮小
    /// <summary>
    /// 行列リソースリサイズ縮小
    /// </summary>
    /// <param name="r">行引数</param>
    /// <param name="c">列引数</param>
    public bool Resize(int r, int c)
    {
        // Zero or negative sizes throw rather than producing an empty matrix.
        if (r <= 0)
        {
            throw new CalculationException(string.Format(CacheDecoder.LookupString(1405773029), r));
        }
        if (c <= 0)
        {
            throw new CalculationException(string.Format(CacheDecoder.LookupString(1405773022), c));
        }

        // 行列が割り振り領域内か判定
        if ((r <= this.allocatedRows) && (c <= this.allocatedColumns))
        {
            // 使用サイズを新規のに変更
            SetRows(r);
            // Within capacity only the used size changes, so values keep their row and column
            // positions. With 3 × 4 allocated, Resize(2, 2) leaves element (1, 0) at offset 4.
            SetColumns(c);
            // Only a request past capacity in either dimension goes on to Allocate below, and that
            // discards all values. With 3 × 4 allocated, Resize(2, 5) gives a fresh zeroed 2 × 5
            // matrix.
            return true;
        }

        // 行列が割り振り領域以内でないので、行列リソース割りあて
        return Allocate(r, c);
    }

    /// <summary>
    /// 行列のサイズを確保
    /// </summary>
    /// <param name="arrayMatrix"></param>
    /// <param name="rows"></param>
    /// <param name="columns"></param>
    /// <returns></returns>
    private static bool EnsureSize(Matrix arrayMatrix, int rows, int columns)
    {
        // Result-writing methods size their destination through here. A null destination throws,
        // and a request larger than capacity reallocates and zeroes the destination.
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405772855));
        }
        return arrayMatrix.Resize(rows, columns);
    }
    #endregion
    #region 正常判定
    /// <summary>
    /// 行列が正常かどうか判定
    /// </summary>
    /// <returns></returns>
    private static bool Validate(Matrix arrayMatrix)
    {
        // Checks that storage exists and that the used size is within capacity; each failing case
        // records its status through LogError and returns false.
        if (arrayMatrix == null)
        {
            return Matrix.LogError(arrayMatrix, MatrixStatus.MAT_NOMATRIX);
        }

        if (arrayMatrix.elements == null)
        {
            return Matrix.LogError(arrayMatrix, MatrixStatus.MAT_NODATA);
        }

        return (arrayMatrix.GetRows() <= arrayMatrix.allocatedRows && arrayMatrix.GetColumns() <= arrayMatrix.allocatedColumns) || Matrix.LogError(arrayMatrix, MatrixStatus.MAT_INVALIDBOUNDS);
    }

    /// <summary>
    /// 指定位置が使用サイズ内か判定
    /// </summary>
    /// <returns></returns>
    private static bool IsInBounds(Matrix arrayMatrix, int rows, int columns)
    {
        // Accepts an index pair only when both indexes lie below the used row and column counts;
        // otherwise it records MAT_INVALIDBOUNDS and returns false.
        if (arrayMatrix == null)
        {
            return Matrix.LogError(arrayMatrix, MatrixStatus.MAT_NOMATRIX);
        }
        return rows < arrayMatrix.GetRows() && columns < arrayMatrix.GetColumns() || Matrix.LogError(arrayMatrix, MatrixStatus.MAT_INVALIDBOUNDS);
    }
    #endregion
    #region 要素取得
    /// <summary>
    /// 行番号の範囲判定
    /// </summary>
    /// <param name="row"></param>
    private void CheckRow(int row)
    {
        // Valid rows run from 0 to GetRows() − 1. With 3 used rows, row 3 or −1 throws
        // CalculationException2 carrying the index and the row count.
        if (row < 0 || row >= GetRows())
        {
            throw new CalculationException2(
                string.Format(CacheDecoder.LookupString(1405772911), row, GetRows()));
        }
    }
    /// <summary>
    /// 列番号の範囲判定
    /// </summary>
    /// <param name="column"></param>
    private void CheckColumn(int column)
    {
        // Valid columns run from 0 to GetColumns() − 1, checked against the used count rather than
        // the allocated one.
        if (column < 0 || column >= GetColumns())
        {
            throw new CalculationException2(
                string.Format(CacheDecoder.LookupString(1405772888), column, GetColumns()));
        }
    }
    /// <summary>
    /// 行番号と列番号の範囲判定
    /// </summary>
    /// <param name="row"></param>
    /// <param name="column"></param>
    private void CheckIndex(int row, int column)
    {
        // The row is checked first, so when both indexes are out of range the exception describes
        // the row.
        CheckRow(row);
        CheckColumn(column);
    }
    /// <summary>
    /// 行列取得メソッド
    /// </summary>
    /// <param name="row">行引数</param>
    /// <param name="column">列引数</param>
    /// <returns></returns>
    public double GetElement(int row, int column)
    {
        // Public reads are checked against the used size before the unchecked static read below.
        CheckIndex(row, column);
        return GetElement(this, row, column);
    }

    private static double GetElement(Matrix mat, int r, int c)
    {
        // Row-major with allocated stride: in a 3 × 4 allocation, (2, 1) is at 2 × 4 + 1 = 9. This
        // overload does no bounds check, so callers inside the class pass indexes they have
        // already kept in range.
        return mat.elements[r * mat.allocatedColumns + c];
    }
    #endregion
    #region 要素設定
    /// <summary>
    /// 行列設定メソッド
    /// </summary>
    /// <param name="row">行引数</param>
    /// <param name="column">列引数</param>
    /// <param name="d">値</param>
    public void SetElement(int row, int column, double d)
    {
        CheckIndex(row, column);
        // Writes use the same allocatedColumns stride as reads, so shrinking the used size does
        // not change where an element lives.
        elements[(row * allocatedColumns) + column] = d;
    }

    private static void SetElement(Matrix mat, int r, int c, double x)
    {
        // Unlike the static GetElement, this static setter goes through the public bounds-checked
        // SetElement.
        mat.SetElement(r, c, x);
    }

    /// <summary>
    /// 行列初期化メソッド
    /// </summary>
    public bool Zero()
    {
        // 初期化可能か判定
        if (Matrix.Validate(this) == false)
        {
            // A matrix without storage, or with a used size beyond capacity, is left as it is;
            // false is returned with the status already recorded by Validate.
            return false;
        }

        // 行列初期化
        for (int i = 0; i < GetRows(); i++)
        {
            for (int j = 0; j < GetColumns(); j++)
            {
                // Only the used region is cleared. Elements past the used rows or columns keep
                // their values and reappear if a later Resize widens within capacity.
                SetElement(this, i, j, 0);
            }
        }

        // 正常終了
        return true;
    }
    #endregion
    #region 保管

    /// <summary>
    /// 行列ロードメソッド
    /// </summary>
    /// <param name="path">ロードパス</param>
    /// <returns>読み込んだ行列、失敗した時はnull</returns>
    public static Matrix LoadFromFile(string path)
    {
        string text;
        TextParser stringsObj;
        int columns;
        // The file is read twice. The first pass counts data rows and fixes the column count; the
        // second fills a matrix allocated to exactly that size after seeking back to the start.
        using (FileHandle streamObj = new FileHandle(path))
        {
            //　パスを開いて成功したか判定
            if (streamObj.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.Default) == false)
            {
                // A file that cannot be opened gives null rather than an exception.
                return null;
            }

            columns = 0;

            // 行列のデータ数算出と列のサイズ取得
            int rows = 0;
            stringsObj = new TextParser();
            // The parser's separator characters are set from a looked-up string before any line is
            // split.
            stringsObj.SetWhitespace(CacheDecoder.LookupString(1405707080));
            try
            {
                while ((text = streamObj.ReadLine()) != null)
                {
                    // 行列のデータ内容を１行分ロード
                    text = text.Trim();
                    // Blank lines and lines whose first non-space character is ';' are skipped, so
                    // they never count as rows. The second pass applies the same test to stay
                    // aligned.
                    if ((string.IsNullOrWhiteSpace(text) == false) && text[0] != ';')
                    {
                        // カンマ区切り分を配列化
                        if (stringsObj.SplitFields(text) == false)
                        {
                            return null;
                        }

                        // 列のサイズが記憶されてなかったら記憶する
                        // 記憶されてたら計算した列のサイズと比較する
                        if (columns <= 0)
                        {
                            // The first data line fixes the column count. Any later line with a
                            // different field count makes the whole load return null; lines with
                            // 3, 3 and 2 fields fail on the third.
                            columns = stringsObj.FieldCount();
                        }
                        else if (stringsObj.FieldCount() != columns)
                        {
                            return null;
                        }

                        // 行列のデータ数をカウント
                        rows++;
                    }
                }

                // 行と列の各サイズが記憶されてなければロード失敗
                if (rows <= 0 || columns <= 0)
                {
                    // A file with no data lines returns null instead of an empty matrix.
                    return null;
                }

                // 行列を割り振って先頭から読み直す
                Matrix mat = new Matrix(rows, columns, null);
                // Rewinds so the second pass sees the same lines in the same order as the counting
                // pass.
                streamObj.Seek(FileHandle.ReaderOrigin.Begin);

                int row = 0;
                while ((text = streamObj.ReadLine()) != null)
                {
                    text = text.Trim();
                    if (string.IsNullOrWhiteSpace(text) == false && text[0] != ';')
                    {
                        if (stringsObj.SplitFields(text) == false)
                        {
                            return null;
                        }

                        // columns is positive here, because the first pass returned null
                        // otherwise.
                        if (columns > 0)
                        {
                            // 行列を１行読み込む
                            for (int k = 0; k < stringsObj.FieldCount(); k++)
                            {
                                // Each field must parse with double.TryParse under the current
                                // culture; the first failure abandons the load and returns null.
                                if (double.TryParse(stringsObj.GetFields()[k], out double d))
                                {
                                    mat[row, k] = d;
                                }
                                // 文字が数値化できないので終了
                                else
                                {
                                    return null;
                                }
                            }
                            row++;
                        }
                    }
                }
                // 名前が決まってないならパスで入れる
                if (string.IsNullOrWhiteSpace(mat.GetName()))
                {
                    // The constructor above was given a null name, so a loaded matrix always takes
                    // the path it was read from as its name.
                    mat.SetName(path);
                }
                return mat;
            }
            catch (Exception)
            {
                // Any exception thrown while reading or parsing becomes a null result; the using
                // block still disposes the handle.
                return null;
            }
        }
    }
    #endregion
    #region 保存
    public bool Save(FilePath pl)
    {
        if (pl == null)
        {
            // A null target throws; a file that cannot be opened returns false instead.
            throw new ArgumentNullException(CacheDecoder.LookupString(1405774729));
        }

        // 保存パス生成
        GPathName obj = PathUtil.ResolvePath(pl, GetFormatSettings());

        // ファイルに書き込んでみる。失敗なら終了
        using (FileHandle streamWriterObj = new FileHandle(obj))
        {
            // FileMode.Create truncates an existing file or creates a new one.
            if (streamWriterObj.Open(FileAccess.Write, FileMode.Create, FileHandle.LogWriterMode.Default) == false)
            {
                return false;
            }

            for (int row = 0; row < this.GetRows(); row++)
            {
                StringBuilder stringBuilderObj = new StringBuilder();
                for (int column = 0; column < this.GetColumns(); column++)
                {
                    // Each used element is formatted with a number format and a wrapping format
                    // string, both taken from the shared statistics, so every Matrix writes with
                    // the same settings.
                    stringBuilderObj.Append(
                        string.Format(GetStatistics().GetFooterText(), this[row, column].ToString(GetStatistics().GetFileName())));
                }

                streamWriterObj.WriteLine(stringBuilderObj.ToString());
            }

            // A blank line follows the data rows. The used row and column counts are then written
            // in a looked-up format with no line break after them.
            streamWriterObj.WriteLine(string.Empty);

            // 最終行はサイズを改行なしで書き出す
            streamWriterObj.Write(string.Format(CacheDecoder.LookupString(1405774748), GetRows(), GetColumns()));
        }

        // 名前が決まっていないならパスで入れる
        if (string.IsNullOrWhiteSpace(GetName()))
        {
            // The name is assigned only after the handle is disposed and only for an unnamed
            // matrix; the resolved path becomes the name.
            SetName(obj.GetPath());
        }

        return true;
    }
    #endregion
    #region 行列コピー

    /// <summary>
    /// 行列コピーメソッド
    /// </summary>
    /// <param name="Source">コピー元行列配列引数</param>
    /// <param name="Destination">コピー先行列配列引数</param>
    public static bool CopyTo(Matrix Source, Matrix Destination)
    {
        if (Source == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774830));
        }
        if (Destination == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774788));
        }

        // The destination is resized to the source's used size. If it has to grow, its previous
        // contents are discarded before copying.
        if (Matrix.EnsureSize(Destination, Source.GetRows(), Source.GetColumns()) == false)
        {
            return false;
        }
        // copy
        for (int i = 0; i < Source.GetRows(); i++)
        {
            for (int j = 0; j < Source.GetColumns(); j++)
            {
                // Reads use the unchecked static getter on the source; i and j stay within the
                // source's used size.
                SetElement(
                    Destination, i, j, GetElement(Source, i, j));
            }
        }

        return true;
    }
    #endregion
    #region 複製生成
    /// <summary>
    /// 行列の複製を作成
    /// </summary>
    /// <param name="clone">複製された行列</param>
    public void Duplicate(out Matrix clone)
    {
        // The clone gets its own zeroed storage, sized to the used region only and with no name.
        // Values are copied one by one, so later changes to either matrix do not reach the other.
        clone = new Matrix(GetRows(), GetColumns());
        for (int row = 0; row < GetRows(); row++)
        {
            for (int column = 0; column < GetColumns(); column++)
            {
                SetElement(clone, row, column, this[row, column]);
            }
        }
    }
    #endregion
    #region 単位行列初期化

    /// <summary>
    /// 対角行列初期化メソッド
    /// </summary>
    /// <param name="arrayMatrix">対象行列</param>
    /// <param name="SIZE">行列の行と列のサイズ</param>
    /// <param name="x">対角要素の値</param>
    private static bool SetDiagonal(Matrix arrayMatrix, int SIZE, double x)
    {
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774627));
        }
        // A non-positive size throws; otherwise the matrix is resized to SIZE × SIZE.
        if (SIZE <= 0)
        {
            throw new CalculationException(
                string.Format(CacheDecoder.LookupString(1405774618), SIZE));
        }

        // Check the container size and get a new one if necessary.
        if (Matrix.EnsureSize(arrayMatrix, SIZE, SIZE) == false)
        {
            return false;
        }

        for (int i = 0; i < SIZE; i++)
        {
            // set x for the diagonal elements and ZERO for the others.
            for (int j = 0; j < SIZE; j++)
            {
                // Every element of the square is written, which clears values left in reused
                // storage. SIZE 3 with x = 1.0 gives the 3 × 3 identity.
                SetElement(
                    arrayMatrix, i, j, (i == j) ? x : 0.0);
            }
        }

        return true;
    }
    #endregion
    #region 行列転置

    /// <summary>
    /// 行列転置メソッド
    /// </summary>
    /// <param name="arrayMatrix">対象行列配列引数</param>
    private static bool TransposeInPlace(Matrix arrayMatrix)
    {
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774662));
        }
        // Only a square matrix can be transposed in place, because the used size is not swapped.
        if (arrayMatrix.GetRows() != arrayMatrix.GetColumns())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774526));
        }

        // not using temporal container
        for (int i = 0; i < arrayMatrix.GetRows(); i++)
        {
            // j starts at i, so each off-diagonal pair is swapped once; starting at 0 would swap
            // every pair twice and restore the original. The diagonal swap with itself changes
            // nothing.
            for (int j = i; j < arrayMatrix.GetColumns(); j++)
            {
                double temp = GetElement(arrayMatrix, i, j);
                SetElement(
                    arrayMatrix, i, j, GetElement(arrayMatrix, j, i));
                SetElement(arrayMatrix, j, i, temp);
            }
        }

        return true;
    }
    #endregion
    #region 行列複製

    /// <summary>
    /// 転置行列複製メソッド
    /// </summary>
    /// <param name="Destination">複製先行列配列引数</param>
    public bool CopyTransposedTo(Matrix Destination)
    {
        // 複製先がnullだったら
        if (Destination == null)
        {
            // A null destination throws before its name is touched. After this, the destination
            // gets this matrix's name plus a looked-up suffix.
            throw new CalculationException(CacheDecoder.LookupString(1405774481));
        }

        // 複製先に複製名を設定
        Destination.SetName(this.GetName() + CacheDecoder.LookupString(1405774535));

        // 複製先のサイズを確保
        if (Destination.Resize(this.GetColumns(), this.GetRows()) == false)
        {
            return false;
        }

        for (int i = 0; i < this.GetRows(); i++)
        {
            for (int j = 0; j < this.GetColumns(); j++)
            {
                // Element (i, j) of the source lands at (j, i); a 2 × 3 source resizes the
                // destination to 3 × 2.
                SetElement(Destination, j, i, GetElement(this, i, j));
            }
        }

        return true;
    }

    /// <summary>
    /// 転置行列の作成
    /// </summary>
    /// <returns>転置された行列オブジェクト</returns>
    public Matrix Transposed()
    {
        //  複製先を用意
        Matrix matrixObj;
        // Starting from an empty matrix makes CopyTransposedTo allocate exactly columns × rows;
        // null is returned when that sizing fails.
        matrixObj = new Matrix();

        if (this.CopyTransposedTo(matrixObj) == false)
        {
            return null;
        }

        return matrixObj;
    }
    #endregion
    #region スカラー積

    /// <summary>
    /// 行列と数のスカラー積メソッド
    /// </summary>
    /// <param name="multiplier">数引数</param>
    public bool Scale(double multiplier)
    {
        // Scales the used region in place. With no used rows it does nothing and still returns
        // true.
        for (int row = 0; row < this.GetRows(); row++)
        {
            for (int i = 0; i < this.GetColumns(); i++)
            {
                SetElement(this, row, i, GetElement(this, row, i) * multiplier);
            }
        }

        return true;
    }

    /// <summary>
    /// 行列と数のスカラー積メソッド
    /// </summary>
    /// <param name="arrayMatrix">行列配列引数</param>
    /// <param name="multiplier">数引数</param>
    private static bool Scale(Matrix arrayMatrix, double multiplier)
    {
        // Forwards to the instance Scale, which reads and writes the same matrix.
        return arrayMatrix.Scale(multiplier);
    }
    #endregion
    #region 行交換

    /// <summary>
    /// 行列の"行交換メソッド"
    /// </summary>
    /// <param name="arrayMatrix">行列配列引数</param>
    /// <param name="First">第一行引数</param>
    /// <param name="Second">第二行引数</param>
    private static bool SwapRows(Matrix arrayMatrix, int First, int Second)
    {
        // Check the index numbers.
        arrayMatrix.CheckRow(First);
        // Both rows are checked first, so an invalid index throws before any element moves.
        arrayMatrix.CheckRow(Second);

        if (First == Second)
        {
            // Swapping a row with itself returns at once; the loop below would leave it unchanged
            // anyway.
            return true;
        }

        // Every used column is exchanged through one temporary value.
        for (int i = 0; i < arrayMatrix.GetColumns(); i++)
        {
            double temp = GetElement(arrayMatrix, First, i);
            SetElement(
                arrayMatrix, First, i, GetElement(arrayMatrix, Second, i));
            SetElement(
                arrayMatrix, Second, i, temp);
        }

        return true;
    }
    #endregion
    #region 行スカラー積

    /// <summary>
    /// Multiplies every used element of row ROW by x. The row index is checked by the
    /// bounds-checked setter, not here.
    /// </summary>
    private static bool ScaleRow(Matrix arrayMatrix, int ROW, double x)
    {
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774552));
        }
        for (int i = 0; i < arrayMatrix.GetColumns(); i++)
        {
            SetElement(
                arrayMatrix, ROW, i, GetElement(arrayMatrix, ROW, i) * x);
        }
        return true;
    }

    #endregion
    #region 行列和差

    /// <summary>
    /// 行列和メソッド
    /// </summary>
    /// <param name="Next">第一行列引数</param>
    /// <param name="Second">第二行列引数</param>
    /// <param name="arrayMatrix">結果行列引数</param>
    public static bool Add(Matrix Next, Matrix Second, Matrix arrayMatrix)
    {
        if (Next == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774351));
        }
        if (Second == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774442));
        }
        // The operands must match in both used dimensions, or CalculationException is thrown
        // before the result is touched.
        if (Next.GetRows() != Second.GetRows() || Next.GetColumns() != Second.GetColumns())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774405));
        }

        // Check the container size and get a new one if necessary.
        if (Matrix.EnsureSize(arrayMatrix, Next.GetRows(), Next.GetColumns()) == false)
        {
            return false;
        }
        for (int i = 0; i < Next.GetRows(); i++)
        {
            for (int j = 0; j < Next.GetColumns(); j++)
            {
                // Each element is read from both operands before the result slot is written. The
                // result may therefore be one of the operands: it already has the right size,
                // Resize stays within capacity, and each slot is overwritten only after it is
                // read.
                SetElement(
                    arrayMatrix, i, j, GetElement(Next, i, j) + GetElement(Second, i, j));
            }
        }

        return true;
    }

    /// <summary>
    /// 行列差メソッド
    /// </summary>
    /// <param name="Next">第一行列引数</param>
    /// <param name="Second">第二行列引数</param>
    /// <param name="arrayMatrix">結果行列引数</param>
    public static bool Subtract(Matrix Next, Matrix Second, Matrix arrayMatrix)
    {
        if (Next == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774264));
        }
        if (Second == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774224));
        }
        if (Next.GetRows() != Second.GetRows() || Next.GetColumns() != Second.GetColumns())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774280));
        }

        // Sizing and aliasing work as in Add; element (i, j) is Next minus Second, for example 5 −
        // 2 = 3.
        if (Matrix.EnsureSize(arrayMatrix, Next.GetRows(), Next.GetColumns()) == false)
        {
            return false;
        }
        for (int i = 0; i < Next.GetRows(); i++)
        {
            for (int j = 0; j < Next.GetColumns(); j++)
            {
                SetElement(
                    arrayMatrix, i, j, GetElement(Next, i, j) - GetElement(Second, i, j));
            }
        }

        return true;
    }

    #endregion
    #region 行列積
    public Matrix Multiply(Matrix Right)
    {
        Matrix matrixObj;
        // A fresh result means the aliasing check in MultiplyInto cannot fire here; a false result
        // from sizing comes back as null.
        matrixObj = new Matrix();

        if (this.MultiplyInto(Right, matrixObj) == false)
        {
            return null;
        }

        return matrixObj;
    }

    /// <summary>
    /// 行列積メソッド
    /// </summary>
    /// <param name="Right">右行列配列引数</param>
    /// <param name="mat">結果行列引数</param>
    public bool MultiplyInto(Matrix Right, Matrix mat)
    {
        if (Right == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774136));
        }
        if (mat == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774096));
        }
        // Inner dimensions must agree: a 2 × 3 times a 3 × 4 gives a 2 × 4 result.
        if (this.GetColumns() != Right.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774154));
        }
        // The result cannot be either operand, since it is resized and written while the operands
        // are still being read.
        if (mat == this || mat == Right)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774010));
        }
        if (Matrix.EnsureSize(
                mat, this.GetRows(), Right.GetColumns()) == false)
        {
            return false;
        }

        for (int i = 0; i < mat.GetRows(); i++)
        {
            for (int j = 0; j < mat.GetColumns(); j++)
            {
                double sum = 0.0;
                for (int k = 0; k < this.GetColumns(); k++)
                {
                    // The left operand is read straight from this matrix's array with its
                    // allocated stride, and the right through the bounds-checked indexer. Result
                    // (0, 0) of [[1,2],[3,4]] times [[5,6],[7,8]] is 1 × 5 + 2 × 7 = 19.
                    sum += elements[(i * allocatedColumns) + k] * Right[k, j];
                }
                SetElement(mat, i, j, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// 行列積メソッド
    /// </summary>
    /// <param name="Left">左行列配列引数</param>
    /// <param name="Right">右行列配列引数</param>
    /// <param name="matrix">結果行列引数</param>
    public static bool Product(Matrix Left, Matrix Right, Matrix matrix)
    {
        if (Left == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774077));
        }

        // Matches Left.MultiplyInto, with a null check on Left added in front.
        return Left.MultiplyInto(Right, matrix);
    }
    #endregion
    #region 各種積

    /// <summary>
    /// 行列積メソッド
    /// </summary>
    /// <param name="Left">左行列配列引数</param>
    /// <param name="Right">右行列配列引数</param>
    /// <param name="Result">結果行列引数</param>
    public static bool MultiplyInto(Matrix Left, Matrix Right, out Matrix Result)
    {
        if (Left == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774037));
        }
        // Result is given a fresh matrix before multiplying, so it is set even when the method
        // returns false.
        Result = new Matrix();

        return Left.MultiplyInto(Right, Result);
    }

    /// <summary>
    /// 転置行列と行列の積メソッド
    /// </summary>
    /// <param name="Row">転置する左行列配列引数</param>
    /// <param name="Right">右行列配列引数</param>
    /// <param name="Result">結果行列引数</param>
    public static bool MultiplyTransposedLeft(Matrix Row, Matrix Right, out Matrix Result)
    {
        if (Row == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405773837));
        }
        if (Right == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405773923));
        }
        // Computes Rowᵀ × Right without building the transpose, so the row counts must agree. A 3
        // × 2 Row and a 3 × 4 Right give a 2 × 4 Result.
        if (Row.GetRows() != Right.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405773905));
        }

        Result = new Matrix(Row.GetColumns(), Right.GetColumns());

        for (int i = 0; i < Result.GetRows(); i++)
        {
            for (int j = 0; j < Result.GetColumns(); j++)
            {
                double sum = 0.0;
                for (int k = 0; k < Row.GetRows(); k++)
                {
                    // Element (k, i) of Row stands in for element (i, k) of its transpose.
                    sum += GetElement(Row, k, i) * GetElement(Right, k, j);
                }
                SetElement(Result, i, j, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// 合同変換メソッド（左 × 対角 × 左の転置）
    /// </summary>
    /// <param name="Left">左行列配列引数</param>
    /// <param name="Middle">対角要素を使う正方行列引数</param>
    /// <param name="Right">結果行列引数</param>
    public static bool CongruenceTransform(Matrix Left, Matrix Middle, Matrix Right)
    {
        if (Left == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775775));
        }
        if (Middle == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775816));
        }
        // Only the diagonal of Middle is read, so it acts as diag(m00, m11, …); Left's column
        // count must match Middle's size.
        if (Left.GetColumns() != Middle.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775673));
        }
        if (Middle.GetColumns() != Middle.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775714));
        }

        // Right is sized n × n, where n is the row count of Left; a 2 × 3 Left gives a 2 × 2
        // result.
        if (Matrix.EnsureSize(Right, Left.GetRows(), Left.GetRows()) == false)
        {
            return false;
        }
        for (int i = 0; i < Left.GetRows(); i++)
        {
            for (int j = 0; j < Left.GetRows(); j++)
            {
                double sum = 0.0;
                for (int k = 0; k < Left.GetColumns(); k++)
                {
                    // Entry (i, j) is the sum over k of L[i,k] · M[k,k] · L[j,k]. For L = [[1,2]]
                    // and diag(3,4), the single entry is 1·3·1 + 2·4·2 = 19.
                    sum += GetElement(Left, i, k) * GetElement(Middle, k, k) * GetElement(Left, j, k);
                }
                SetElement(Right, i, j, sum);
                // Writing both (i, j) and (j, i) keeps the result symmetric. Since j runs from 0,
                // each pair is computed twice and gets the same value both times.
                SetElement(Right, j, i, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// 対称変換メソッド（左の転置 × 対角 × 左）
    /// </summary>
    /// <param name="Left">左行列配列引数</param>
    /// <param name="Middle">対角要素を使う正方行列引数</param>
    /// <param name="Right">結果行列引数</param>
    public static bool TransformSymmetric(Matrix Left, Matrix Middle, out Matrix Right)
    {
        if (Left == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775531));
        }
        if (Middle == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775508));
        }
        // Computes Lᵀ × diag(M) × L, so Left's row count must match Middle's size and the result
        // is columns × columns.
        if (Left.GetRows() != Middle.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775557));
        }
        if (Middle.GetColumns() != Middle.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775374));
        }

        // A new matrix is created for the out parameter, so no caller storage is reused.
        Right = new Matrix(Left.GetColumns(), Left.GetColumns());

        for (int i = 0; i < Right.GetRows(); i++)
        {
            for (int j = 0; j < Right.GetRows(); j++)
            {
                double sum = 0.0;
                for (int k = 0; k < Left.GetRows(); k++)
                {
                    // Sums over the rows k. L = [[1],[2]] with diag(3,4) gives 1·3·1 + 2·4·2 = 19
                    // as the single entry.
                    sum += GetElement(Left, k, i) * GetElement(Middle, k, k) * GetElement(Left, k, j);
                }
                SetElement(Right, i, j, sum);
                SetElement(Right, j, i, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// 内積メソッド
    /// </summary>
    /// <param name="First">第一行列配列引数</param>
    /// <param name="Second">第二行列配列引数</param>
    /// <param name="output">出力引数</param>
    /// <remarks>列ベクトルと行ベクトル限定。</remarks>
    public static bool Dot(Matrix First, Matrix Second, out double output)
    {
        if (First == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775479));
        }
        if (Second == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775265));
        }

        int firstLength;
        double sum;
        bool firstIsRow = false, secondIsRow = false;
        output = 0d;
        // A 1 × n matrix counts as a row vector and an n × 1 as a column vector; a 1 × 1 matrix is
        // taken as a row. Any other shape throws.
        if (First.GetRows() == 1)
        {
            firstIsRow = true;
            firstLength = First.GetColumns();
        }
        else if (First.GetColumns() == 1)
        {
            firstLength = First.GetRows();
        }
        else
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775251));
        }

        int secondLength;
        if (Second.GetRows() == 1)
        {
            secondIsRow = true;
            secondLength = Second.GetColumns();
        }
        else if (Second.GetColumns() == 1)
        {
            secondLength = Second.GetRows();
        }
        else
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775319));
        }

        // Row and column vectors may be mixed; only their lengths must agree.
        if (firstLength != secondLength)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775131));
        }

        sum = 0d;
        for (int i = 0; i < firstLength; i++)
        {
            // Each factor picks its index by orientation. Row [1,2,3] and column [4,5,6] give 4 +
            // 10 + 18 = 32.
            sum = sum + ((firstIsRow == false) ? GetElement(First, i, 0) : GetElement(First, 0, i)) * ((secondIsRow == false) ? GetElement(Second, i, 0) : GetElement(Second, 0, i));
        }

        output = sum;

        return true;
    }
    #endregion
    #region ノルム・トレース
    /// <summary>
    /// ノルム算出メソッド
    /// </summary>
    public double Norm()
    {
        // Requires a square used size and returns the Frobenius norm, the square root of the sum
        // of squared elements; the n × n identity gives √n.
        if (this.GetColumns() != this.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775199));
        }
        double sum = 0.0;
        for (int row = 0; row < this.GetRows(); row++)
        {
            // The inner bound uses the row count, which equals the column count after the check
            // above.
            for (int i = 0; i < this.GetRows(); i++)
            {
                sum += this[row, i] * this[row, i];
            }
        }
        return Math.Sqrt(sum);
    }

    /// <summary>
    /// 行列トレース算出メソッド
    /// </summary>
    public double Trace()
    {
        // Requires a square used size; [[1,2],[3,4]] gives 1 + 4 = 5.
        if (this.GetColumns() != this.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775027));
        }
        double sum = 0.0;
        for (int i = 0; i < this.GetRows(); i++)
        {
            sum += this[i, i];
        }

        return sum;
    }

    #endregion
    #region 指定箇所二次形式
    /// <summary>
    /// 指定箇所の二次形式算出
    /// </summary>
    /// <returns></returns>
    public static bool Quadratic(Matrix matrix, Matrix vector, int Start, int End, out double value)
    {
        // 正方行列か.
        if (matrix.GetColumns() != matrix.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405775072));
        }

        // START、ENDの範囲の大きさが行列のサイズと一致しているか
        if (matrix.GetColumns() != End - Start)
        {
            // End − Start must equal the matrix size, so the vector entries used are those at
            // positions Start through End − 1.
            throw new CalculationException(CacheDecoder.LookupString(1405775056));
        }

        value = 0;

        bool isRowVector;
        // Orientation is decided as in Dot: a single row is read along columns, a single column
        // along rows, and a 1 × 1 vector counts as a row.
        if (vector.GetRows() == 1)
        {
            isRowVector = true;
        }
        else if (vector.GetColumns() == 1)
        {
            isRowVector = false;
        }
        else
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774848));
        }

        // 計算
        double sum = 0.0;

        for (int i = 0; i < matrix.GetRows(); i++)
        {
            // Only the upper triangle is visited. Diagonal terms add m_ii·v_i² and off-diagonal
            // terms add 2·m_ij·v_i·v_j, which equals vᵀMv for a symmetric matrix; the lower
            // triangle is never read.
            for (int j = i; j < matrix.GetRows(); j++)
            {
                if (i == j)
                {
                    sum += GetElement(matrix, i, j) * MathUtil.Square(isRowVector ? GetElement(vector, 0, i + Start) : GetElement(vector, i + Start, 0));
                }
                else
                {
                    sum += 2 * GetElement(matrix, i, j) * (isRowVector ? GetElement(vector, 0, i + Start) : GetElement(vector, i + Start, 0)) * (isRowVector ? GetElement(vector, 0, j + Start) : GetElement(vector, j + Start, 0));
                }
            }
        }

        // The absolute value is returned. M = [[2,1],[1,3]] with the slice (1, 2) gives 2·1 +
        // 2·1·1·2 + 3·4 = 18.
        value = Math.Abs(sum);
        return true;
    }

    #endregion
    #region グラム行列・逆行列

    /// <summary>
    /// 行方向のグラム行列算出メソッド
    /// </summary>
    /// <param name="source">対象行列</param>
    /// <param name="result">結果行列</param>
    private static bool GramRows(Matrix source, Matrix result)
    {
        if (source == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405774962));
        }

        // The result is rows × rows, and entry (i, j) is the dot product of rows i and j of
        // source, giving source × sourceᵀ.
        if (Matrix.EnsureSize(result, source.GetRows(), source.GetRows()) == false)
        {
            return false;
        }

        for (int i = 0; i < source.GetRows(); i++)
        {
            // Only j ≥ i is computed; each value is written to both mirror positions.
            for (int j = i; j < source.GetRows(); j++)
            {
                double sum = 0.0;

                for (int k = 0; k < source.GetColumns(); k++)
                {
                    sum += GetElement(source, i, k) * GetElement(source, j, k);
                }

                SetElement(result, j, i, sum);
                SetElement(result, i, j, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// グラム行列（転置行列 × 行列）算出メソッド
    /// </summary>
    /// <param name="source">対象行列</param>
    /// <param name="result">結果行列</param>
    public static bool GramOut(Matrix source, out Matrix result)
    {
        if (source == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405776800));
        }

        // The result is columns × columns with entry (i, j) the dot product of columns i and j,
        // giving sourceᵀ × source. Source [[1,2],[3,4]] gives (0,1) = 1·2 + 3·4 = 14.
        result = new Matrix(source.GetColumns(), source.GetColumns());

        for (int i = 0; i < source.GetColumns(); i++)
        {
            for (int j = i; j < source.GetColumns(); j++)
            {
                double sum = 0.0;

                for (int k = 0; k < source.GetRows(); k++)
                {
                    sum += GetElement(source, k, i) * GetElement(source, k, j);
                }

                SetElement(result, j, i, sum);
                SetElement(result, i, j, sum);
            }
        }

        return true;
    }

    /// <summary>
    /// 逆行列メソッド
    /// </summary>
    /// <param name="invertedMatrix">逆行列</param>
    /// <param name="file">エラー時のメッセージ</param>
    public bool TryInvert(out Matrix invertedMatrix, string file)
    {
        // InvertCore overwrites this matrix's elements during elimination. The text passed in
        // becomes the message of any singularity error.
        return Matrix.InvertCore(this, out invertedMatrix, file);
    }


    /// <summary>
    /// 逆行列メソッド
    /// </summary>
    /// <param name="file">エラー時のメッセージ</param>
    public Matrix Invert(string file)
    {
        // Does the same work as TryInvert but returns null on failure.
        if (Matrix.InvertCore(this, out Matrix matrixObj, file))
        {
            return matrixObj;
        }

        return null;
    }


    /// <summary>
    /// 逆行列メソッド
    /// </summary>
    /// <param name="arrayMatrix">行列配列引数（計算で書き換えられる）</param>
    /// <param name="matrixObj">逆行列</param>
    /// <param name="file">エラー時のメッセージ</param>
    private static bool InvertCore(Matrix arrayMatrix, out Matrix matrixObj, string file)
    {
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405776790));
        }
        // Gauss-Jordan elimination on a square matrix. The same row operations are applied to
        // arrayMatrix and to an identity matrix, and the identity side ends up as the inverse.
        if (arrayMatrix.GetColumns() != arrayMatrix.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405776845));
        }

        int pivot, pivotRow, row, size;
        double maxValue;
        int column, diagonal;
        Matrix original = null;

        // Check the container size and get a new one if necessary.
        size = arrayMatrix.GetColumns();

        // matrixObj is assigned before any false return, so the out parameter is set on every
        // return path.
        matrixObj = new Matrix();

        // Make the unit matrix.
        if (SetDiagonal(matrixObj, size, 1.0) == false)
        {
            return false;
        }

        // Store the original matrix to the temporal container if necessary.
        if (GetStatistics().GetIsRunning())
        {
            // When the shared statistics flag is on, an untouched copy is kept for the round-trip
            // check at the end, because elimination destroys arrayMatrix.
            arrayMatrix.Duplicate(out original);
        }

        int candidate;
        double factor;

        for (pivot = 0; pivot < size; pivot = pivot + 1)
        {
            // Find out the row which has the maximum value for the pivote element.
            // Exchange the found row and the pivote row.
            pivotRow = pivot;
            // Partial pivoting takes the row, from pivot to size − 1, with the largest absolute
            // value in the pivot column; a tie keeps the earlier row.
            maxValue = Math.Abs(GetElement(arrayMatrix, pivot, pivot));

            for (candidate = pivot; candidate < size; candidate++)
            {
                factor = Math.Abs(GetElement(arrayMatrix, candidate, pivot));
                if (factor > maxValue)
                {
                    maxValue = factor;
                    pivotRow = candidate;
                }
            }

            // If even the largest candidate is below the shared tolerance, the matrix is treated
            // as singular and that status is reported.
            if (maxValue < GetStatistics().GetTolerance())
            {
                return Matrix.ReportError(arrayMatrix, MatrixStatus.MAT_SINGULARITY, file);
            }

            // The swap is applied to both matrices so the identity side follows the same row
            // order.
            SwapRows(arrayMatrix, pivot, pivotRow);
            SwapRows(matrixObj, pivot, pivotRow);

            for (row = 0; row < size; row = row + 1)
            {
                if (pivot != row)
                {
                    if (Math.Abs(GetElement(arrayMatrix, pivot, pivot)) < GetStatistics().GetTolerance())
                    {
                        return Matrix.ReportError(
                               arrayMatrix, MatrixStatus.MAT_SINGULARITY, file);
                    }

                    // factor clears column pivot from every other row, above and below the pivot.
                    // Row (2, 4) against pivot row (1, 1) gives factor −2, and the row becomes (0,
                    // 2).
                    factor = -GetElement(arrayMatrix, row, pivot) / GetElement(arrayMatrix, pivot, pivot);

                    for (column = 0; column < size; column = column + 1)
                    {
                        SetElement(arrayMatrix, row, column, GetElement(arrayMatrix, row, column) + GetElement(arrayMatrix, pivot, column) * factor);
                        SetElement(matrixObj, row, column, GetElement(matrixObj, row, column) + GetElement(matrixObj, pivot, column) * factor);
                    }
                }
            }
        }

        // Make the diagonal line to ONE and calculate each value by answered vector.
        for (diagonal = 0; diagonal < size; diagonal = diagonal + 1)
        {
            // After elimination arrayMatrix is diagonal. Dividing each row of matrixObj by its
            // diagonal entry completes the inverse; a remaining 4 on the diagonal scales that row
            // by 0.25.
            maxValue = GetElement(arrayMatrix, diagonal, diagonal);
            if (Math.Abs(maxValue) < GetStatistics().GetTolerance())
            {
                return Matrix.ReportError(
                       arrayMatrix, MatrixStatus.MAT_SINGULARITY, file);
            }

            factor = 1.0 / maxValue;
            Matrix.ScaleRow(matrixObj, diagonal, factor);
        }

        // "matrixObj" is stored the inversed matrix, but
        //  "arrayMatrix" already has been changed by this algorithm.
        if (original != null && Matrix.Product(original, matrixObj, arrayMatrix))
        {
            // original × inverse is written into arrayMatrix, and its norm is compared with √n,
            // the norm of the n × n identity. A gap larger than the tolerance is reported as
            // singular.
            GetStatistics().SetMinValue(arrayMatrix.Norm());
            RunStatistics math = GetStatistics();
            math.SetMinValue(math.GetMinValue() - Math.Sqrt(original.GetRows()));
            if (Math.Abs(GetStatistics().GetMinValue()) > GetStatistics().GetTolerance())
            {
                return Matrix.ReportError(arrayMatrix, MatrixStatus.MAT_SINGULARITY, file);
            }

            // The check is repeated with inverse × original, and the shared flag is set to true
            // after this second product.
            if (Matrix.Product(matrixObj, original, arrayMatrix))
            {
                GetStatistics().SetMaxValue(arrayMatrix.Norm());
                RunStatistics math2 = GetStatistics();
                math2.SetMaxValue(math2.GetMaxValue() - Math.Sqrt(original.GetRows()));
                GetStatistics().SetIsRunning(true);
                if (Math.Abs(GetStatistics().GetMaxValue()) > GetStatistics().GetTolerance())
                {
                    return Matrix.ReportError(arrayMatrix, MatrixStatus.MAT_SINGULARITY, file);
                }
            }
        }

        // Without the check, arrayMatrix is left in its eliminated diagonal form; with it,
        // arrayMatrix holds the last product computed.
        return true;
    }
    #endregion
    #region 固有値

    /// <summary>
    ///     対称行列の対角化（固有値問題）
    /// </summary>
    /// <remarks>
    ///     Jacobi法による対角化を実施
    ///     渡した行列は対角化した結果で上書きする
    /// </remarks>
    /// <param name="arrayMatrix">対象の行列</param>
    /// <param name="matrix">固有ベクトルを格納する行列（null可）</param>
    /// <returns></returns>
    public static bool Diagonalize(Matrix arrayMatrix, Matrix matrix)
    {
        int iteration = 0;
        int col, row;
        double maxValue, difference, ratio;
        int size, index;
        double temp;
        double threshold = 0.0;
        double cosine, sine;
        // A fixed relative tolerance: convergence is reached once the largest off-diagonal element
        // drops to 5e-07 times the largest one found on the first pass.
        double tolerance = 5e-07;

        // Check the container size and get a new one if necessary.
        if (arrayMatrix == null)
        {
            throw new CalculationException(CacheDecoder.LookupString(1405776700));
        }
        if (arrayMatrix.GetColumns() != arrayMatrix.GetRows())
        {
            throw new CalculationException(CacheDecoder.LookupString(1405776666));
        }

        size = arrayMatrix.GetRows();

        // Make the unit matrix.
        if (matrix != null)
        {
            // The eigenvector matrix is reallocated and so starts zeroed. Setting its diagonal to
            // 1 makes it the identity into which the rotations accumulate.
            if (matrix.Allocate(arrayMatrix.GetRows(), arrayMatrix.GetColumns()) == false)
            {
                return false;
            }
            for (iteration = 0; iteration < size; iteration++)
            {
                SetElement(matrix, iteration, iteration, 1.0);
            }
        }

        // The upper limit time of calculation is 200 times.
        for (iteration = 0; iteration < 200; iteration = iteration + 1)
        {
            // Find out the largest element by searching the row and column,
            // which is a real symmetry matrics except the diagonal line.
            maxValue = 0.0;

            // Only the part above the diagonal is searched (index < other). col and row end at the
            // position of the largest absolute value, with ties kept at the first one found.
            temp = size - 1;
            col = (row = -1);
            for (index = 0; index < temp; index++)
            {
                for (int other = index + 1; other < size; other++)
                {
                    if (Math.Abs(GetElement(arrayMatrix, index, other)) - maxValue > 0.0)
                    {
                        maxValue = Math.Abs(GetElement(arrayMatrix, index, other));
                        col = index;
                        row = other;
                    }
                }
            }

            // 初回の最大値から収束判定値を決める
            if (iteration == 0)
            {
                // A first maximum of 2.0 gives a threshold of 1e-06.
                threshold = maxValue * tolerance;
            }

            // Return when if converged.
            if (maxValue - threshold <= 0.0)
            {
                // Returns true on convergence. A matrix with no nonzero off-diagonal element
                // returns on the first pass, because the maximum and the threshold are both zero.
                return true;
            }
            if (col < 0 || row < 0)
            {
                break;
            }

            // 回転角の算出
            difference = GetElement(arrayMatrix, col, col) - GetElement(arrayMatrix, row, row);
            // With d the difference of the two diagonal entries, ratio t = (−d + √(d² + 4a²)) /
            // (2·a_pq), where a is the off-diagonal maximum; then cos = 1/√(1+t²) and sin = t·cos.
            // For d = 0 and a_pq = 1, t = 1 and cos = sin ≈ 0.7071.
            ratio = (-difference + Math.Sqrt(MathUtil.Square(difference) + 4.0 * MathUtil.Square(maxValue))) / (2.0 * GetElement(arrayMatrix, col, row));
            cosine = 1.0 / Math.Sqrt(1.0 + MathUtil.Square(ratio));
            sine = cosine * ratio;

            // 固有ベクトルの回転
            if (matrix != null)
            {
                // Columns col and row of the eigenvector matrix are rotated by the same angle, so
                // at convergence its columns pair with the diagonal entries.
                for (index = 0; index < size; index++)
                {
                    temp = GetElement(matrix, index, col);
                    SetElement(matrix, index, col, cosine * temp + sine * GetElement(matrix, index, row));
                    SetElement(matrix, index, row, cosine * GetElement(matrix, index, row) - sine * temp);
                }
            }

            // 対象行列の回転
            for (index = 0; index < col; index++)
            {
                // Upper-triangle elements that touch col or row are rotated in three index ranges
                // around them, before, between and after the pair.
                temp = GetElement(arrayMatrix, index, col);
                SetElement(arrayMatrix, index, col, cosine * temp + sine * GetElement(arrayMatrix, index, row));
                SetElement(arrayMatrix, index, row, cosine * GetElement(arrayMatrix, index, row) - sine * temp);
            }
            for (index = col + 1; index < row; index++)
            {
                temp = GetElement(arrayMatrix, col, index);
                SetElement(arrayMatrix, col, index, cosine * temp + sine * GetElement(arrayMatrix, index, row));
                SetElement(arrayMatrix, index, row, cosine * GetElement(arrayMatrix, index, row) - sine * temp);
            }
            for (index = row + 1; index < size; index++)
            {
                temp = GetElement(arrayMatrix, col, index);
                SetElement(arrayMatrix, col, index, cosine * temp + sine * GetElement(arrayMatrix, row, index));
                SetElement(arrayMatrix, row, index, cosine * GetElement(arrayMatrix, row, index) - sine * temp);
            }

            // 対角要素の更新
            temp = GetElement(arrayMatrix, col, col);
            // Both diagonal entries are updated from the old values, with temp holding the old
            // (col, col) entry, and the pivot element is then set to zero.
            SetElement(arrayMatrix, col, col, cosine * cosine * temp + 2.0 * cosine * sine * GetElement(arrayMatrix, col, row) + sine * sine * GetElement(arrayMatrix, row, row));
            SetElement(arrayMatrix, row, row, cosine * cosine * GetElement(arrayMatrix, row, row) + sine * sine * temp - 2.0 * cosine * sine * GetElement(arrayMatrix, col, row));
            SetElement(arrayMatrix, col, row, 0.0);
        }

        // After 200 rotations without converging, the method still returns true with the partly
        // diagonalized matrix.
        return true;
    }

    /// <summary>
    /// 正規分布の逆関数の近似算出
    /// </summary>
    /// <param name="probability"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static double InverseNormalCdf(double probability, int count)
    {
        // A zero count returns 0.0 rather than dividing by zero.
        if (count == 0)                return 0.0;

        // The tail probability is probability / count / 100, folded to at most 0.5; probability 5
        // with count 1 gives 0.05.
        double value = probability / count / 100;
        if (value > 0.5)            value = 1 - value;
        {
            // The braced block runs for every value, not only when the fold above applies. A
            // non-positive tail returns 0.0 because its logarithm is undefined.
            if (value <= 0.0) return 0.0;

            double logValue = -2 * Math.Log(value);
            if (logValue < 0)     return 0.0;

            // t = √(−2 ln p); for p = 0.05, t ≈ 2.4477.
            value = Math.Sqrt(logValue);
        }

        // Rational correction t − (c0 + c1·t + c2·t²)/(1 + d1·t + d2·t² + d3·t³). For t ≈ 2.4477
        // it subtracts about 0.8025, leaving about 1.645.
        value -= (((0.010328 * value + 0.802853) * value + 2.515517) / (((0.001308 * value + 0.189269) * value + 1.432788) * value + 1.0));
        // The sign is set by comparing the raw probability argument with 0.5, not the folded tail
        // value.
        if (probability < 0.5) value = -value;

        return value;
    }

    #endregion
    #region 表示用文字列

    public string ToDisplayString()
    {
        StringBuilder sb = new StringBuilder();
        // Starts with the used size in a looked-up format, then prints each row in brackets with a
        // comma after every value.
        sb.Append(string.Format(CacheDecoder.LookupString(1405776712), this.GetRows(), this.GetColumns()));

        for (int i = 0; i < this.GetRows(); i++)
        {
            // Output stops after row index 20, so at most 21 rows are printed before a marker
            // string ends it.
            if (i > 20)
            {
                sb.Append(CacheDecoder.LookupString(1405682403));
                break;
            }

            sb.Append('[');
            for (int j = 0; j < this.GetColumns(); j++)
            {
                if (j > 20)
                {
                    // Within a row, columns past index 20 end the row with a marker and a line
                    // break, followed by the closing bracket.
                    sb.AppendLine(CacheDecoder.LookupString(1405776735));
                    break;
                }

                sb.Append(this[i, j].ToString());
                sb.Append(',');
            }

            sb.Append(']');
        }
        return sb.ToString();
    }
    #endregion

    #region デリゲート
    /// <summary>
    /// 行列を受け取るデリゲート
    /// </summary>
    /// <param name="x">行列</param>
    public delegate void MatrixCallback(Matrix x);

    #endregion

    /// <summary>
    /// Carries a message across Dispatcher.Invoke, whose Action takes no parameters; Report shows
    /// the message through the registered logger.
    /// </summary>
    private sealed class ErrorContext
    {
        public string message;

        public ErrorContext()
        {
        }

        internal void Report()
        {
            Matrix.GetLogger().ShowMessage(LogLevel3.Error, this.message, null, null, MessageOptions.None);
        }
    }
}
