using System;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using System.Globalization;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

using TalvoNix.JobServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Reads labor rates from chosen worksheets of one workbook, merges sheets of the same craft by
	/// weight, and hands the result to the resource factory as "ImportLabor" work.
	/// </summary>
	public class ImportLaborExcel
	{		
        private Job   mJob; // 내가 선택한 프로젝트를 가진다.

		private int   mCategoryIndexFICA;
		private int   mCategoryIndexFUI;
		private int   mCategoryIndexSUI;
		private int	  mCategoryIndexWComp;
		private int	  mCategoryIndexGeneralLiability;
		private int   mCategoryIndexBaseWage;
		private int   mCategoryIndexHW;
		private int   mCategoryIndexPension;
		private int   mCategoryIndexFour01k;
		private int   mCategoryIndexAnnuity;
		private int   mCategoryIndexApprentice;
		private int   mCategoryIndexSubsistence;
		private int   mCategoryIndexOther1;
		private int   mCategoryIndexOther2;
		private int   mCategoryIndexOther3;

		//---------------------------------------------------------------------
		private void InitCostCategories()
		{
			mCategoryIndexBaseWage      = CostCategoryManager.GetCostCategoryIndex( "Labor Base" );
			mCategoryIndexFICA          = CostCategoryManager.GetCostCategoryIndex( "FICA" );
			mCategoryIndexFUI           = CostCategoryManager.GetCostCategoryIndex( "FUTA" );
			mCategoryIndexSUI           = CostCategoryManager.GetCostCategoryIndex( "SUTA" );
			mCategoryIndexWComp         = CostCategoryManager.GetCostCategoryIndex( "Workers Compensation" );
			mCategoryIndexGeneralLiability= CostCategoryManager.GetCostCategoryIndex( "Undefined Insurance1" );
			mCategoryIndexHW            = CostCategoryManager.GetCostCategoryIndex( "Health & Welfare" );
			mCategoryIndexPension       = CostCategoryManager.GetCostCategoryIndex( "Pension" );			
			mCategoryIndexFour01k       = CostCategoryManager.GetCostCategoryIndex( "Savings" );
			mCategoryIndexAnnuity       = CostCategoryManager.GetCostCategoryIndex( "Premium" );
			mCategoryIndexApprentice    = CostCategoryManager.GetCostCategoryIndex( "Apprenticeship" );
			mCategoryIndexSubsistence   = CostCategoryManager.GetCostCategoryIndex( "Subsistence" );
			mCategoryIndexOther1        = CostCategoryManager.GetCostCategoryIndex( "Undefined Fringe1" );
			mCategoryIndexOther2        = CostCategoryManager.GetCostCategoryIndex( "Undefined Fringe2" );
			mCategoryIndexOther3        = CostCategoryManager.GetCostCategoryIndex( "Holiday" );
		}

		//---------------------------------------------------------------------
		public static void Import( Job job )
		{
			ImportLaborExcel instance = new ImportLaborExcel( job );
			instance.Import();
		}

		//---------------------------------------------------------------------
		private ImportLaborExcel( Job job )
		{
			mJob = job;
			InitCostCategories();
		}

		//---------------------------------------------------------------------
		private void Import()
		{
            // ImportLaborExcelDialog에 작성해놓은 UI를 그려보는 함수이다.                       
            ImportLaborExcelDialog dlgImportLaborExcel = new ImportLaborExcelDialog( mJob );
			dlgImportLaborExcel.ShowDialog();

            if (!dlgImportLaborExcel.Success)
            {
				return;
            }

            // 브라우저에서 선택된 엑셀파일의 이름을 불러온다. 
            string path = dlgImportLaborExcel.Path;

            // dlgImportLaborExcel에서 체크한 row만 리턴함.
            // 전체중에서 체크되어 있는 것들만 리스트에 담는다.
            GUI.ImportLaborDataSet.SheetsRow[] includedSheets = dlgImportLaborExcel.IncludedSheets;

			// Nothing to import; the user is told and no workbook is opened.
			if( includedSheets.Length == 0 )
			{
				Utility.MessageBoxShow( UIContent.ImportLaborExcelErrorNoSheetsSelected );
				return;
			}

			// Collect Sheets with matching Crafts
			// map craft term to an ArrayList.
			// 엑셀 파일 안의 동일 craft내에 몇 개의 sheet로 할당되어 있는지 확인한다.
			Hashtable map = new Hashtable();
			foreach(GUI.ImportLaborDataSet.SheetsRow sheetRow in includedSheets)
			{
				string craft = sheetRow.Craft;
				if( map.ContainsKey( craft ) )
				{
					((ArrayList)map[craft]).Add(sheetRow);
				}
				else
				{
					ArrayList al = new ArrayList();
					al.Add(sheetRow);
					map[craft] = al;
				}
			}

            Hashtable weightTotals = new Hashtable();			
			// A single-sheet craft gets weight 100 without a dialog; cancelling any weights dialog
			// ends the whole import before the workbook is opened.
			foreach( string craft in map.Keys )
			{
                // 모든 craft의 이름을 돌아가며 배열을 가져옴 
                ArrayList al = (ArrayList)map[craft];

                // 만일 Craft에 해당하는 엑셀 시트가 하나만 있을 경우.
                // double로 100%가 들어가 있다.
                if( al.Count == 1 )
                {
                    double[] temp = { 100 };

                    weightTotals[craft] = temp;
                    continue;
                }

				ImportLaborMergeDialog weightsDialog = new ImportLaborMergeDialog(craft, al.Count);
				weightsDialog.SetHelpText(craft);

				for( int i = 0; i < al.Count; i++ )
				{
					GUI.ImportLaborDataSet.SheetsRow sheetRow = (GUI.ImportLaborDataSet.SheetsRow)al[i];

					weightsDialog.SetLabel(i, sheetRow.Label);
				}

                // 가중치 설정 form
				weightsDialog.ShowDialog();

				if( !weightsDialog.Success )
				{
					return;
				}

                // 합쳐질 문서의 개수만큼 공간 할당하고.
                double[] weights = new double[al.Count];

                // 각 할당된 공간에 가중치 설정 form에서 설정한 값을 집어넣는다.
                for (int i = 0; i < al.Count; i++)
				{
					weights[i] = weightsDialog.GetWeight(i);
				}
                
                weightTotals[craft] = weights;
			}			
		
			// Import the worksheets, merging worksheets when necessary.
			ProgressBarDialog.Instance.Init( map.Keys.Count + 1,
				UIContent.ImportLaborExcelProgressInitImporting );

			ProgressBarDialog.Instance.Step( UIContent.ImportLaborExcelProgressStepOpeningFile );
            ArrayList laborInfos = new ArrayList();  // Array of ArrayList of LaborImportInfo.
			ExcelTool excel = new ExcelTool();
			// Stops when Excel could not be started; nothing is imported.
			if( !excel.Success )
				return;
			try
			{
				excel.Open( path );
				Application.DoEvents();

                // 이 루프를 나갈때까지 DB에 후가공된 작업이 들어가지 않는다.
                foreach ( string craft in map.Keys )
				{
					ProgressBarDialog.Instance.Step( craft );
					ArrayList sheetRows = (ArrayList)map[craft];

					// One sheet for the craft: its rows are taken as they are, without weighting.
					if( sheetRows.Count == 1 )
					{
						GUI.ImportLaborDataSet.SheetsRow sheetRow = (GUI.ImportLaborDataSet.SheetsRow)sheetRows[0];
						// Do not need to consolidate and weight, import directly
						excel.SelectSheet( sheetRow.SheetNumber );

						ArrayList singleWorksheetList = ProcessWorksheet( excel );
                        
                        // 하나의 worksheet의 내용을 군집 배열에 집어넣음.
						laborInfos.Add( singleWorksheetList );
					}
					else
					{
                        // put in excel progress bar.
						ProgressBarDialog.Instance.Init( sheetRows.Count + 1, "" );
						try
						{
							// need to consolidate and weight

							// Get all info on a craft first.
							double[] weights = (double[])weightTotals[craft];

							StringBuilder sb = new StringBuilder();
                            // craft 별로 군집화된 배열을 combinedCraftWorksheetTable에 하나씩 집어넣음.
							ArrayList[] combinedCraftWorksheetTable = new ArrayList[weights.Length];

							ArrayList locations = new ArrayList();
							for( int i = 0; i < sheetRows.Count; i++ )
							{
								GUI.ImportLaborDataSet.SheetsRow sheetRow = (GUI.ImportLaborDataSet.SheetsRow)sheetRows[i];
								ProgressBarDialog.Instance.Step( sheetRow.Label );

								excel.SelectSheet( sheetRow.SheetNumber );

                                // 모든 craft의 모든 군집에 대해 테이블화작업.
                                combinedCraftWorksheetTable[i] = ProcessWorksheet( excel );

                                foreach ( LaborImportInfo laborInfo in combinedCraftWorksheetTable[i] )
								{
									// Collects each code found in any sheet of the craft once, in
									// order of first appearance.
									if( locations.IndexOf( laborInfo.Code ) < 0 )
									{
										locations.Add( laborInfo.Code );
									}
								}
								if( sb.Length > 0 )
								{
									sb.Append( "; " );
								}
								// Builds a tag such as "60% <end date>; 40% ?" with "?" for a
								// sheet without an end date; it is stored on each merged line.
								sb.Append( weights[i].ToString("F0") ).Append("% ");
								sb.Append(sheetRow.IsEndDateNull() ? "?" : sheetRow.EndDate.ToShortDateString() );
							}
							ProgressBarDialog.Instance.Step( UIContent.ImportLaborExcelProgressStepWeights );
							
							string weightsTag = sb.ToString();

							ArrayList combinedCraftWorksheet = new ArrayList();
							// create one ArrayList with weights applied

                            // locations라는 array에 코드가 몇가지 종류인지 banner 형태로 담는다. (중복X)
                            foreach ( string code in locations )
							{
								LaborImportInfo worksheetLine = new LaborImportInfo();
								worksheetLine.Code = code;

								// Weights are normalised by the sum of the sheets that hold the code,
								// so 60 and 40, or 3 and 2, both give 0.6 and 0.4, and a code of one
								// sheet takes that sheet's values. A zero sum makes every weight zero.
								double weightSum = 0;
								for( int i = 0; i < sheetRows.Count; i++ )
								{
									if( combinedCraftWorksheetTable[i].BinarySearch( worksheetLine ) >= 0 )
									{
										weightSum += weights[i];
									}
								}

								for( int i = 0; i < sheetRows.Count; i++ )
								{
									ArrayList worksheet = combinedCraftWorksheetTable[i];
									double weight = (weightSum == 0) ? 0 : (weights[i] / weightSum);
									// BinarySearch relies on ProcessWorksheet returning a list
									// sorted by Code, matching LaborImportInfo.CompareTo.
									int index = worksheet.BinarySearch( worksheetLine );
									if( index >= 0 )
									{
										LaborImportInfo sampleInfo = (LaborImportInfo)worksheet[index];
										worksheetLine.WeightsTag = weightsTag;
										worksheetLine.Description = sampleInfo.Description;
										worksheetLine.Add( sampleInfo, weight );
									}
								}
								combinedCraftWorksheet.Add( worksheetLine );
							}
							laborInfos.Add( combinedCraftWorksheet );
						}
						finally
						{
							ProgressBarDialog.Instance.WorkCompleted();
						}
					}
				}
			}
			finally
			{
				// Excel is closed and quit even when reading fails, so no Excel process is left
				// running.
				excel.Close();
				excel.Quit();
				ProgressBarDialog.Instance.WorkCompleted();
			}

            // 이제는 페이지 뭉텅이에 대한 processing이 끝났다.

            ArrayList knownCraftCodes = new ArrayList();
			foreach( ArrayList craftWorksheetList in laborInfos )
			{
				foreach( LaborImportInfo info in craftWorksheetList )
				{
					// Every code read from any craft counts as known; labor resources with other
					// codes are listed as not modified.
					if( knownCraftCodes.IndexOf( info.Code ) < 0 )
					{
						knownCraftCodes.Add( info.Code );
					}
				}
			}
			ArrayList unmoifiedResources = new ArrayList();
			foreach( Resource resource in ResourceFactory.GetFactory().GetBusinessObjects( mJob ) )
			{
				if( (resource is LaborResource) &&
					knownCraftCodes.IndexOf( resource.Code ) < 0 )
				{
					unmoifiedResources.Add( resource );
				}
			}

			if( unmoifiedResources.Count > 0 )
			{
				StringBuilder msg = new StringBuilder();
				msg.Append( UIContent.ImportLaborExcelMessageNotModified );
				msg.Append( "\r\n\r\n" );
				foreach( Resource resource in unmoifiedResources )
				{
					msg.Append( resource.Code ).Append( "\r\n" );
				}

				ImportLaborResultsDialog dlgResults = new ImportLaborResultsDialog();
				dlgResults.Message = msg.ToString();
				dlgResults.ShowDialog();
				// Cancelling the results dialog stops before any data is written; no work has been
				// requested yet.
				if( !dlgResults.Success )
				{
					return;
				}
			}
			
			foreach( ArrayList craftWorksheetList in laborInfos )
			{
				// Each craft is sent as its own work request; empty lists are skipped.
				if( (craftWorksheetList != null) && (craftWorksheetList.Count > 0) )
				{
					BusinessObjectFactory.RequestWork(
						new Job[] { mJob },
						ResourceFactory.GetFactory(),
                        // 후가공된 craft 노동자 정보를 여기에 전달해서
                        // 실제 DB상으로 조작한다.
						"ImportLabor",
						true,
						false,
						mJob, craftWorksheetList
						);
				}
			}			
			
			Utility.MessageBoxShow( UIContent.ImportLaborExcelMessageFinished );
		}		

		//---------------------------------------------------------------------
		private ArrayList ProcessWorksheet( ExcelTool excel )
		{            
			const int COLUMN_CODE = 3;
			const int ROW_FIRST_CONTENT = 38;	// This is the row where the "ID" to start looking inside the excel sheet.
                                                // adjust the value according to different labor rate templates.
            int RowIndx = ROW_FIRST_CONTENT;
			int columnIndx = COLUMN_CODE;
			int lastRow = excel.GetLastRow( columnIndx );

            // delaration.
            string nextValue, codeValue;

			// Find the first 'ID' (해당 엑셀 시트의 데이터 영역까지 이동)
			do
			{
                // Scans down column 3 from row 38 until a cell holds exactly "ID"; a sheet without
                // it is scanned to its last value in the column and gives no records.
                nextValue = excel.GetValue( RowIndx++, columnIndx).Trim();
                codeValue = nextValue;
			}
			while( !nextValue.Equals("ID") && RowIndx <= lastRow );

            // skip if there are unnecessary blanks beneath the first 'ID'. (1행분을 skip)
            while ( RowIndx <= lastRow && (codeValue = excel.GetValue( RowIndx, columnIndx).Trim() ).Length == 0 ) 
            { 
                RowIndx ++;
            }
                        
			// The first code below "ID" marks each section start: every later time it is seen,
			// sectionCount goes up.
			string firstCode = codeValue;

            // declaration
            string lastCode = null;
			string prevCode = null;

            // ProcessWorksheet은 오로지 하나의 시트만 받아들인다고 생각하면 된다.
			Hashtable sheet = new Hashtable();

            // 하나의 Craft가 3개의 섹션으로 나눠져 있다.
			int sectionCount = 0; 

            // 행 번지 조정. (해당 라벨이 기입된 부분에서 시작.)
            RowIndx--;

			do
			{
                RowIndx++;

				codeValue = excel.GetValue( RowIndx, columnIndx).Trim();
				if( codeValue.Length == 0 )
					continue;
                
                // 같은 핵심 key가 다른 value값으로 중복되어 있으면.
				if( codeValue.Equals( firstCode ) )
				{
                    // 그룹(섹션?)핵심 key 값을 증가 시킴
					sectionCount++;
                    
                    // 두 개의 code key가 같으면 -> 최근에 작업한 row(record)로 block화해서 묶는다.
					lastCode = prevCode;
				}
                          

				// Main Section, Build up basic necessary information.
				double[] values;
				LaborImportInfo record;
				// Only section 1 creates records; later sections look up the same code, so a code
				// absent from section 1 gives a null record there.
				if( sectionCount == 1 )
				{
                    record = new LaborImportInfo();
                    record.Code = codeValue;

                    // 다음 칸은 craft 명 (ex. Architectural Foreman)
                    record.Description = excel.GetValue( RowIndx, columnIndx + 1 ).Trim();

                    // record.CategoryValues1를 values에 저장한다.
                    values = record.CategoryValues1;

					sheet[codeValue] = record;
				}
				else
				{
                    // 지금 간 코드의 ID랑 같은레코드 찾아서
					record = (LaborImportInfo)sheet[codeValue];
					values = (sectionCount == 2) ? record.CategoryValues2 : record.CategoryValues3;
				}

                // See ImportLabor.cs

				values[mCategoryIndexBaseWage]      = ParseDouble( excel.GetValue( RowIndx, columnIndx + 3 ) );
				values[mCategoryIndexFICA]          = ParseDouble( excel.GetValue( RowIndx, columnIndx + 4 ) );
				values[mCategoryIndexFUI]           = ParseDouble( excel.GetValue( RowIndx, columnIndx + 5 ) );
				values[mCategoryIndexSUI]           = ParseDouble( excel.GetValue( RowIndx, columnIndx + 6 ) );
				values[mCategoryIndexWComp]         = ParseDouble( excel.GetValue( RowIndx, columnIndx + 7 ) );
				values[mCategoryIndexGeneralLiability]   = ParseDouble( excel.GetValue( RowIndx, columnIndx + 8 ) );
				values[mCategoryIndexHW]            = ParseDouble( excel.GetValue( RowIndx, columnIndx + 9 ) );
				values[mCategoryIndexPension]       = ParseDouble( excel.GetValue( RowIndx, columnIndx + 10 ) );
				values[mCategoryIndexFour01k]       = ParseDouble( excel.GetValue( RowIndx, columnIndx + 11 ) );
				values[mCategoryIndexAnnuity]       = ParseDouble( excel.GetValue( RowIndx, columnIndx + 12 ) );
				values[mCategoryIndexApprentice]    = ParseDouble( excel.GetValue( RowIndx, columnIndx + 13 ) );
				values[mCategoryIndexSubsistence]   = ParseDouble( excel.GetValue( RowIndx, columnIndx + 14 ) );
				values[mCategoryIndexOther1]        = ParseDouble( excel.GetValue( RowIndx, columnIndx + 15 ) );
				values[mCategoryIndexOther2]        = ParseDouble( excel.GetValue( RowIndx, columnIndx + 16 ) );
				values[mCategoryIndexOther3]        = ParseDouble( excel.GetValue( RowIndx, columnIndx + 17 ) );
				
				// Reading stops after the row holding the last code of section 3, so anything
				// below that row is not read; a sheet of fewer sections ends at its last code.
				if( sectionCount == 3 && codeValue.Equals( lastCode ) )
				{
					// 3개의 그룹을 반영하고 
                    // 섹션 카운터의 값 = 3이면서 최근 블록과 노동자 레코드 ID가 같으면 break.(해당 가이드만 담는 vertical list를 bulid 완료했다는 의미)
					break;
				}

				// 그룹핑되지 않은 당면한 코드를 최근 핵심 key로 갱신하고 다음 Row로 이동한다.
                prevCode = codeValue;
            }
			while( RowIndx < lastRow );

            ArrayList sortedWorksheetList = new ArrayList(sheet.Values);
			sortedWorksheetList.Sort();

            return sortedWorksheetList;
		}

		//---------------------------------------------------------------------
		private double ParseDouble( string numString )
		{
			return NumberParser.ParseDouble( numString, null, NumberStyles.Any );
		}
	}

	//-------------------------------------------------------------------------
	[Serializable]
	public class LaborImportInfo : IComparable
	{
		public string   Code = "";
		public string   Description = "";
        public string Location = "";
		public string   WeightsTag = "";
		public double[] CategoryValues1;
		public double[] CategoryValues2;
		public double[] CategoryValues3;
		public double weight;

		//-----------------------------------------------------------------
		public LaborImportInfo()
		{
			CategoryValues1 = CostCategoryManager.CreateCostsArray();
			CategoryValues2 = CostCategoryManager.CreateCostsArray();
			CategoryValues3 = CostCategoryManager.CreateCostsArray();
		}

		//-----------------------------------------------------------------
		public void Add( LaborImportInfo info2, double weight )
		{
			for( int i = 0; i < info2.CategoryValues1.Length; i++ )
			{
				CategoryValues1[i] += weight * info2.CategoryValues1[i];
				CategoryValues2[i] += weight * info2.CategoryValues2[i];
				CategoryValues3[i] += weight * info2.CategoryValues3[i];
            }
		}

		//-----------------------------------------------------------------
		public int CompareTo( object obj )
		{
			return Code.CompareTo( ((LaborImportInfo)obj).Code );
		}
	}
}
