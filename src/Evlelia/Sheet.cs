/*
 * Reads cell text, numbers and background color indexes from spreadsheet data fetched by file
 * name. Each workbook keeps its cells in one flat array: a sheet's block begins at
 * startIndexes[sheet], and a cell sits at start + row * cellMaxes[sheet] + column. A1-style
 * references such as "B3" are 1-based, while the (column, row) overloads are 0-based, and both
 * compare against the sheet's column and row counts before indexing. Sheet numbers are turned into
 * names, and GetSheetNo maps names back to numbers, falling back to sheet 0 for null or unknown
 * names.
 */
using UnityEngine;

namespace Evlelia {
	public class Sheet {

		//==================================================
		// ## メンバ定数 ## 
		//==================================================
		public const int COLOR_NO_BLACK		= 8;
		public const int COLOR_NO_WHITE		= 9;
		public const int COLOR_NO_RED		= 10;
		public const int COLOR_NO_BLUE		= 12;
		public const int COLOR_NO_YELLOW	= 13;
		public const int COLOR_NO_BROWN		= 16;
		public const int COLOR_NO_GREEN		= 17;
		public const int COLOR_NO_PURPLE	= 20;
		public const int COLOR_NO_ORANGE	= 53;
		public const int COLOR_NO_DEFAULT	= 64;


		//==================================================
		// ## メンバ変数 ## 
		//==================================================
		// Excelデータ
		private ExcelData f_excelData;

		//==================================================
		// ## 公開関数 ## 
		//==================================================

		// シートデータを取得
		public virtual void SetData(string fileName){
			// If no resource is found, f_excelData keeps its previous value. Until a load
			// succeeds, the getters return null, 0 or -1.
			RsSheet rsSheet = Resource.GetInstance().GetRsSheet(fileName);
			if(rsSheet != null){
				f_excelData = rsSheet.GetExcelData();
			}
		}

		// シートの指定データを取得
		public virtual string GetString(string cell){
			return GetString(cell, 0);
		}
		// シートの指定データを取得
		public string GetString(string cell, int sheetNo = 0){
			return GetString( cell, GetSheetName(sheetNo) );
		}
		// シートの指定データを取得
		public string GetString(string cell, string sheetName){
			if(f_excelData != null){
				string column 	= string.Empty;
				int row 		= 0;
				// Splits the reference at its first digit, so "AB12" gives column "AB" and row 12.
				// With no digit, the column stays empty and the row stays 0, which fails the range
				// check and returns null. A reference with non-digits after the number, such as
				// "A1B", makes int.Parse throw FormatException.
				for (int i=0; i<cell.Length; i ++){
					if( char.IsNumber(cell[i])){
						column = cell.Substring(0, i);
						row = int.Parse( cell.Substring(i) );
						break;
					}
				}

				int sheetNo = GetSheetNo(sheetName);
				int columnNo = GetColumnToNumber(column);
				// Example: "B3" on a sheet with 10 columns whose block starts at 100 gives 100 +
				// 2*10 + 1 = 121. The index is computed first but only used once the range check
				// passes.
				int index = f_excelData.startIndexes[sheetNo] + ((row-1) * f_excelData.cellMaxes[sheetNo]) + (columnNo-1);
				if(	1 <= columnNo && columnNo <= f_excelData.cellMaxes[sheetNo]
				&&	1 <= row && row <= f_excelData.rowMaxes[sheetNo]
				&&	f_excelData.cellDatas[index] != null){
					return f_excelData.cellDatas[index];
				}
			}
			return null;
		}


		// シートの指定データを取得
		public virtual string GetString(int column, int row){
			return GetString(column, row, 0);
		}
		// シートの指定データを取得
		public string GetString(int column, int row, int sheetNo){
			return GetString(column, row, GetSheetName(sheetNo));
		}
		// シートの指定データを取得
		public string GetString(int column, int row, string sheetName){
			if(f_excelData != null){
				int sheetNo = GetSheetNo(sheetName);
				// Uses 0-based indexes, so column 1, row 2 on that same sheet gives 100 + 20 + 1 =
				// 121, the same cell as "B3".
				int index = f_excelData.startIndexes[sheetNo] + (row * f_excelData.cellMaxes[sheetNo]) + column;
				if(	column < f_excelData.cellMaxes[sheetNo]
				&&	row < f_excelData.rowMaxes[sheetNo]
				&&	f_excelData.cellDatas[index] != null){
					return f_excelData.cellDatas[index];
				}
			}
			return null;
		}
		
		// シートの指定データを取得
		public virtual int GetInteger(int column, int row){
			return GetInteger(column, row, 0);
		}
		// シートの指定データを取得
		public int GetInteger(int column, int row, int sheetNo){
			return GetInteger(column, row, GetSheetName(sheetNo));
		}
		// シートの指定データを取得
		public int GetInteger(int column, int row, string sheetName){
			string data = GetString(column, row, sheetName);
			int val = 0;
			if( data != null ){
				// Missing or unparseable text also returns 0, so only IsEmpty can tell a blank
				// cell from one holding "0".
				if( int.TryParse(data, out val) ){
					return val;
				}
			}
			return val;
		}
		
		// シートの指定データを取得
		public virtual float GetFloat(int column, int row){
			return GetFloat(column, row, 0);
		}
		// シートの指定データを取得
		public float GetFloat(int column, int row, int sheetNo){
			return GetFloat( column, row, GetSheetName(sheetNo) );
		}
		// シートの指定データを取得
		public float GetFloat(int column, int row, string sheetName){
			string data = GetString(column, row, sheetName);
			float val = 0;
			if( data != null ){
				if( float.TryParse(data, out val) ){
					return val;
				}
			}
			return val;
		}
		
		// シートの指定データを取得
		public virtual bool IsEmpty(int column, int row){
			return IsEmpty(column, row, 0);
		}
		// シートの指定データを取得
		public bool IsEmpty(int column, int row, int sheetNo){
			return IsEmpty(column, row, GetSheetName(sheetNo));
		}
		// シートの指定データを取得
		public bool IsEmpty(int column, int row, string sheetName){
			string data = GetString(column, row, sheetName);
			// A missing cell and an empty string both count as empty.
			if(data == null || data == string.Empty){
				return true;
			}
			return false;
		}

		// シートの背景色を取得
		public int GetBgColorNo(int column, int row, int sheetNo = 0){
			return GetBgColorNo(column, row, GetSheetName(sheetNo));
		}
		// シートの背景色を取得
		public int GetBgColorNo(int column, int row, string sheetName){
			if(f_excelData != null){
				int sheetNo = GetSheetNo(sheetName);
				int index = f_excelData.startIndexes[sheetNo] + (row * f_excelData.cellMaxes[sheetNo]) + column;
				if(	column < f_excelData.cellMaxes[sheetNo]
				&&	row < f_excelData.rowMaxes[sheetNo]){
					// Returns the color for any cell within range, whether or not it holds text.
					// It gives -1 only when no data is loaded or the indexes are out of range.
					return f_excelData.cellColors[index];
				}
			}
			return -1;
		}

		// シートの列の数を取得
		public virtual int GetColumnMax(){
			// A null name resolves to sheet 0 in GetSheetNo.
			return GetColumnMax( (string)null );
		}
		// シートの列の数を取得
		public int GetColumnMax(string sheetName){
			if(f_excelData != null){
				int sheetNo = GetSheetNo(sheetName);
				return f_excelData.cellMaxes[sheetNo];
			}
			return 0;
		}
		// シートの行の数を取得
		public virtual int GetRowMax(){
			return GetRowMax( (string)null );
		}
		// シートの行の数を取得
		public int GetRowMax(string sheetName){
			if(f_excelData != null){
				int sheetNo = GetSheetNo(sheetName);
				return f_excelData.rowMaxes[sheetNo];
			}
			return 0;
		}

		// シートの指定データを取得
		public int GetSheetNo(string sheetName = null){
			// Matches names exactly and returns the first match, so with duplicate names the
			// earlier sheet wins.
			int sheetNo = 0;
			if(f_excelData != null && sheetName != null){
				for (int i=0; i<f_excelData.sheetNames.Count; i ++){
					if( sheetName == f_excelData.sheetNames[i] ){
						sheetNo = i;
						break;
					}
				}
			}

			return sheetNo;
		}

		// シートの指定データを取得
		public string GetSheetName(int sheetNo){
			if(f_excelData != null
			&& 0 <= sheetNo && sheetNo < f_excelData.sheetNames.Count){
				return f_excelData.sheetNames[sheetNo];
			}
			return null;
		}

		// アルファベットを数値に変換する
		public virtual int GetColumnToNumber(string columnName){
			int col = 0;
			if( string.IsNullOrEmpty(columnName)){
			    return col;
			}
			char[] chars = columnName.ToCharArray();
			int length = columnName.Length -1;
			foreach( char c in chars ){
				// Treats uppercase A to Z as base-26 digits 1 to 26, so "AB" = 1*26 + 2 = 28. Any
				// other character, lowercase included, returns 0, which the A1 lookup rejects.
				int number = c - 64;
				if(number < 1 || number > 26){
					return 0;
				}
				int pow = (int)( Mathf.Pow(26, length--) );
				col += (number * pow);
			}
			return col;
		}

		// シートの数を取得
		public virtual int GetSheetCount(){
			if(f_excelData != null){
				return f_excelData.sheetNames.Count;
			}
			return 0;
		}
	}
}
