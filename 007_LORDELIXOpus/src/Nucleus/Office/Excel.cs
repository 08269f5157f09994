/*
 * Drives an Excel instance through COM interop. Start creates the application and records its
 * process ID, Document_Open loads a workbook and makes its active sheet current, and reads then
 * target either a given sheet or the current one. The fields _app, _book and _sheet are shared
 * state, and most methods return false, null or 0 without acting when the one they need is null.
 * Dispose releases sheet, book and application in that order. Stop quits Excel and then kills the
 * recorded process. Most methods swallow errors and report them as false or null.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;

namespace LORDELIX.Opus.Nucleus.Office
   {
   /// <summary>
   /// Funktionsklassemit Standardexcelaufgaben
   /// </summary>
   public class Excel
      {

      #region Member
      /// <summary>
      /// This is the application's window handle, used only to find its process in Start.
      /// </summary>
      private int _hwnd;
      /// <summary>
      /// A value of 0 means no process is recorded. Stop kills the process with this ID and resets
      /// the field to 0.
      /// </summary>
      private int _processID;

      /// <summary>
      /// These are boxed values for COM parameters. _mis passes Type.Missing, so Excel uses its
      /// default for that optional argument.
      /// </summary>
      private object _true = true;
      private object _false = false;
      private object _mis = Type.Missing;

      /// <summary>
      /// Excelapplication
      /// </summary>
      Microsoft.Office.Interop.Excel._Application _app;

      /// <summary>
      /// Excelworkbook
      /// </summary>
      Microsoft.Office.Interop.Excel._Workbook _book;

      /// <summary>
      /// Excelworksheet
      /// </summary>
      Microsoft.Office.Interop.Excel._Worksheet _sheet;


      #endregion

      #region Properties
      /// <summary>
      /// Counts all worksheets of the open workbook, and returns 0 when no workbook is open.
      /// </summary>
      public int WorkSheets
         {
         get
            {
            if ( _book == null )
               {
               return 0;
               }
            return _book.Worksheets.Count;
            }
         }
      #endregion

      #region Functions
      /// <summary>
      /// Freigabe der noch offenen Member
      /// </summary>
      public void Dispose()
         {
         // The order is sheet, then workbook, then application, so each object is released before
         // the one that owns it.
         if ( _sheet != null )
            {
            try
               {
               if ( Marshal.IsComObject( _sheet ) ) Marshal.ReleaseComObject( _sheet );
               }
            catch {}
            _sheet = null;
            }
         if ( _book != null )
            {
            try
               {
               // Document_Close closes without saving and normally releases and nulls _book
               // itself. The release below only acts when closing failed and _book remains, and
               // any error there is swallowed.
               this.Document_Close( false );
               try
                  {
                  if ( Marshal.IsComObject( _book ) ) Marshal.ReleaseComObject( _book );
                  }
               catch {}
               _book = null;
               }
            catch
               {
               _book = null;
               }
            }
         if ( _app != null )
            {
            try
               {
               // Stop quits Excel, releases the COM objects and kills the recorded process.
               this.Stop();
               try
                  {
                  if ( Marshal.IsComObject( _app ) ) Marshal.ReleaseComObject( _app );
                  }
               catch {}
               _app = null;
               }
            catch
               {
               _app = null;
               }
            }
         }


           /// <summary>
      /// Starten der Excelanwendung Initialisieren
      /// </summary>
      public bool Start( bool visible )
         {
         bool returnValue = false;
         try
            {
            _app = new Microsoft.Office.Interop.Excel.ApplicationClass();
            _app.Visible = visible;
            // The handle is compared with the main window of every process named EXCEL to find
            // this instance. ToInt32 can throw on large handles, hence the per-process catch.
            _hwnd = _app.Hwnd;
            Process[] processes = Process.GetProcessesByName( "EXCEL" );
            foreach ( Process p in processes )
               {
               try
                  {
                  if ( _hwnd == p.MainWindowHandle.ToInt32() )
                     {
                     _processID = p.Id;
                     }
                  }
               catch { }
               }
            // True is returned even when no process matched, leaving _processID unchanged, so Stop
            // may later find nothing to kill.
            returnValue = true;
            }
         catch { }
         return returnValue;
         }

      /// <summary>
      /// Beenden der Excelanwendung
      /// </summary>
      public bool Stop()
         {
         bool returnValue = true;
         if ( _app != null )
            {
            try
               {
               // If Quit throws, the releases are skipped, _app stays set and the result is false.
               _app.Quit();
               try
                  {
                  if ( _sheet != null )
                     {
                     if ( Marshal.IsComObject( _sheet ) ) Marshal.ReleaseComObject( _sheet );
                     }
                  }
               catch { }
               try
                  {
                  if ( _book != null )
                     {
                     if ( Marshal.IsComObject( _book ) ) Marshal.ReleaseComObject( _book );
                     }
                  }
               catch { }
               try
                  {
                  if ( Marshal.IsComObject( _app ) ) Marshal.ReleaseComObject( _app );
                  }
               catch { }
               // Only _app is cleared here; _sheet and _book keep their references.
               _app = null;
               returnValue = true;
               }
            catch
               {
               returnValue = false;
               }
            }
         // versuchen die instanzen der Excel zu stoppen
         if ( _processID != 0 )
            {
            try
               {
               Process process = Process.GetProcessById( _processID );
               process.Kill();
               process = null;
               }
            catch { }
            _processID = 0;
            }
         return returnValue;
         }

      /// <summary>
      /// Oeffnen einer Excelmappe
      /// </summary>
      /// <param name="docPath"></param>
      /// <returns></returns>
      public bool Document_Open( string docPath )
         {
         bool returnValue = false;
         if ( _app != null )
            {
            try
               {
               // All open options use Excel defaults. The workbook's active sheet becomes the
               // current sheet used by the two-argument GetCellValue and by GetRangeValue.
               _book = _app.Workbooks.Open( docPath, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis );
               _sheet = (Microsoft.Office.Interop.Excel._Worksheet)_book.ActiveSheet;
               returnValue = true;
               }
            catch { }
            }
         return returnValue;
         }

      /// <summary>
      /// Oeffnen einer Excelmappe
      /// </summary>
      /// <param name="docPath"></param>
      /// <param name="readOnly"></param>
      /// <param name="visible"></param>
      /// <returns></returns>
      public bool Document_Open( string docPath, bool readOnly,bool visible )
         {
         bool returnValue = false;
         object readOnlyOpen = readOnly;
         if ( _app != null )
            {
            try
               {
               // readOnly goes in the third position, Excel's ReadOnly argument.
               _book = _app.Workbooks.Open( docPath, _mis, readOnlyOpen, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis, _mis );
               _sheet = (Microsoft.Office.Interop.Excel._Worksheet)_book.ActiveSheet;
               returnValue = true;
               }
            catch { }
            }
         return returnValue;
         }

      /// <summary>
      /// Schliessen einer Excelmappe
      /// </summary>
      /// <param name="saveChanges"></param>
      /// <returns></returns>
      public bool Document_Close( bool saveChanges )
         {
         // The result is true when no workbook is open, since there is nothing to close.
         bool returnValue = true;
         object saveChangesObj = saveChanges;

         if ( _book != null )
            {
            try
               {
               // iworksheet loslassen
               if ( _sheet != null )
                  {
                  if ( Marshal.IsComObject( _sheet ) ) Marshal.ReleaseComObject( _sheet );
                  }
               _sheet = null;
               // saveChanges decides whether Excel writes the workbook. The file name and routing
               // arguments use defaults.
               _book.Close( saveChangesObj, _mis, _mis );
               if ( Marshal.IsComObject( _book ) ) Marshal.ReleaseComObject( _book );
               _book = null;
               returnValue = true;
               }
            catch
               {
               returnValue = false;
               }
            }
         return returnValue;
         }

      /// <summary>
      /// Speichern eines Excelfiles
      /// </summary>
      /// <param name="docpath"></param>
      /// <returns></returns>
      public bool Document_Save( string docpath )
         {
         bool returnValue = false;
         object docPathObject = docpath;
         if ( _book != null )
            {
            try
               {
               // A null path saves to the workbook's current file, while any other path uses
               // SaveAs with the default format.
               if ( docpath == null )
                  {
                  _book.Save();
                  }
               else
                  {
                  _book.SaveAs( docPathObject, _mis, _mis, _mis, _mis, _mis, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, _mis, _mis, _mis, _mis, _mis );
                  }
               returnValue = true;
               }
            catch { }
            }
         return returnValue;
         }

      /// <summary>
      /// Holen der Sheetbezeichnung
      /// </summary>
      /// <param name="sheetIndex"></param>
      /// <returns></returns>
      public string GetWorkSheetName( int sheetIndex )
         {
         if ( _book == null )
            {
            return null;
            }
         // Worksheets are numbered from 1. There is no try here, so an invalid index throws to the
         // caller.
         return ((Microsoft.Office.Interop.Excel._Worksheet)_book.Worksheets[sheetIndex]).Name;
         }

      /// <summary>
      /// sheet nach vorne holen
      /// </summary>
      /// <param name="sheetIndex"></param>
      /// <returns></returns>
      public bool ActivateSheet( int sheetIndex )
         {
         if ( _book == null )
            {
            return false;
            }
         try
            {
            ((Microsoft.Office.Interop.Excel._Worksheet)_book.Worksheets[sheetIndex]).Activate();
            // The current sheet becomes whatever Excel reports as active, so later reads on the
            // current sheet target the newly activated one.
            _sheet = (Microsoft.Office.Interop.Excel._Worksheet)_book.ActiveSheet;
            return true;
            }
         catch
            {
            return false;
            }
         }

      /// <summary>
      /// lesen eines einzelenwertes
      /// </summary>
      /// <param name="sheetindex">sheet</param>
      /// <param name="rowIndex">zelle</param>
      /// <param name="columnIndex">zelle</param>
      /// <returns></returns>
      public object GetCellValue( int sheetindex, int rowIndex, int columnIndex )
         {
         object returnValue = null;
         if ( _book != null )
            {
            try
               {
               // Rows and columns are numbered from 1. Value2 gives the raw value without Date or
               // Currency conversion, so dates arrive as doubles.
               Microsoft.Office.Interop.Excel.Range r = (Microsoft.Office.Interop.Excel.Range)((Microsoft.Office.Interop.Excel._Worksheet)_book.Worksheets[sheetindex]).Cells[rowIndex, columnIndex];
               returnValue = r.Value2;
               if ( Marshal.IsComObject( r ) ) Marshal.ReleaseComObject( r );
               r = null;
               }
            catch { }
            }
         // An empty-string value is turned into null, so an empty cell and a cell holding "" read
         // the same way.
         if ( returnValue != null && returnValue.ToString().Length == 0 )
            {
            returnValue = null;
            }
         return returnValue;
         }

      /// <summary>
      /// lesen eines Einzelwertes, in das derzeite aktive Sheet
      /// </summary>
      /// <param name="rowIndex">zelle in sheet</param>
      /// <param name="columnIndex">zelle in sheet</param>
      /// <returns></returns>
      public object GetCellValue( int rowIndex, int columnIndex )
         {
         object returnValue = null;
         if ( _sheet != null )
            {
            // Unlike the three-argument overload, this one has no try, so COM errors reach the
            // caller.
            Microsoft.Office.Interop.Excel.Range r = (Microsoft.Office.Interop.Excel.Range)_sheet.Cells[rowIndex, columnIndex];
            returnValue = r.Value2;
            if ( Marshal.IsComObject( r ) ) Marshal.ReleaseComObject( r );
            r = null;
            }

         if ( returnValue != null && returnValue.ToString().Length == 0 )
            {
            returnValue = null;
            }
         return returnValue;
         }

      /// <summary>
      /// Kopieren eines Teilbereich des aktive Sheet
      /// </summary>
      /// <param name="startRow"></param>
      /// <param name="startColumn"></param>
      /// <param name="endRow"></param>
      /// <param name="endColumn"></param>
      /// <returns></returns>
      public object[,] GetRangeValue( int startRow, int startColumn, int endRow, int endColumn )
         {
         object[,] returnValue = null;
         if ( _sheet != null )
            {
            try
               {
               // The range spans the two corner cells, and Value2 returns a 1-based array. For
               // example, (2,1,4,3) gives a 3x3 array indexed [1..3,1..3]. A single-cell range
               // yields a scalar instead, the cast fails and null is returned.
               Microsoft.Office.Interop.Excel.Range cells = _sheet.get_Range( _sheet.Cells[startRow, startColumn], _sheet.Cells[endRow, endColumn] );
               returnValue = (object[,])cells.Value2;
               if ( Marshal.IsComObject( cells ) ) Marshal.ReleaseComObject( cells );
               cells = null;
               }
            catch
               {
               }
            }
         return returnValue;
         }
      #endregion
      }
   }
