using System;
using System.Collections;
namespace TestResultsReader
{
	
	/// <summary> Holds raw results data.
	/// 
	/// </summary>
	public interface TestResultsDataInt
	{
		/// <summary>
		/// Get the name of the Panel.
		/// </summary>
		/// 
		/// <returns> the name of the Panel
		/// </returns>
		string PanelName
		{
			get;

		}
		
		
		/// <summary>
		/// Get the Panel serial number.
		/// </summary>
		/// 
		/// <returns> the Panel serial number.
		/// </returns>
		string PanelSerialNumber
		{
			
			get;
        }
		
		
		/// <summary>
		/// Get the time the test started.
		/// </summary>
		/// 
		/// <returns> the time the test started
		/// </returns>
		System.DateTime TestStartTime
		{
			
			get;
        }
		/// <summary>
		/// Get the time the test ended.
		/// </summary>
		/// 
		/// <returns> the time the test ended
		/// </returns>
		System.DateTime TestEndTime
		{
			
			get;
        }
		/// <summary>
		/// Get the machine serial number.
		/// </summary>
		/// 
		/// <returns> the machine serial number.
		/// </returns>
		string MachineSerialNumber
		{
			get;
		}	

		
		/// <summary>
		/// Get the operator's name.
		/// </summary>
		/// 
		/// <returns> the operator's name
		/// </returns>
		string OperatorName
		{
			get;
		}

		
		/// <summary>
		/// Get the serial number of the board being tested.
		/// </summary>
		/// 
		/// <returns> the serial number understood to uniquely determine
		/// the board.
		/// </returns>
		string BoardSerialNumber
		{
			get;
        }
        /// <summary>
		/// Get the board width.
		/// </summary>
		/// 
		/// <returns> the width of the board in pixels.
		/// </returns>
		int BoardWidthInPixels
		{
			get;
		}
        /// <summary>
		/// Get the board length.
		/// </summary>
		/// 
		/// <returns> the length of the board in pixels.
		/// </returns>
		int BoardLengthInPixels
		{
			get;
		}
        /// <summary>
		/// Get the board thickness.
		/// </summary>
		/// 
		/// <returns> the thickness of the board in nano-metres.
		/// </returns>
		int BoardThicknessInNanoMeters
		{
			get;
        }
        /// <summary>
		/// Get the number associated with the board.
		/// </summary>
		/// 
		/// <returns> the number associated with the board.
		/// </returns>
		int LegacyBoardNumber
		{
			get;
		}
		/// <summary>
		/// Get the name associated with the board.
		/// </summary>
		/// 
		/// <returns> the name associated with the board.
		/// </returns>
		string BoardName
		{
			get;
		}
		/// <summary>
		/// Get the version of the program used to test
		/// the board.  The Fift format doesn't use this.
		/// </summary>
		/// 
		/// <returns> the version of the program used to test
		/// the board.
		/// </returns>
		int LegacyPanelProgramVersion
		{
			get;
        }
		
		/// <summary>
		/// Board-level defective flag, separate from the joint counts.
		/// </summary>
		bool BoardDefective
		{
			get;
		}

        /// <summary>
        ///This function returns the total number of processed components on a board
        /// </summary>
        int NumItemsOnBoard
        {
            get;
        }
            /// <summary>
        ///This function returns the total number of processed joints on a board
        /// </summary>
        int NumPinsProcessed
        {
            get;
        }
		/// <summary>
		///This function returns the total number of defective joints on a board
		/// </summary>
		int NumDefectiveJointsOnBoard
		{
			get;
		}

        /// <summary>
        /// Untyped ArrayList: the interface does not fix the element type, so callers must cast
        /// each item themselves.
        /// </summary>
        ArrayList DefectiveJointResults
        {
             get;
		}
		
		/// <summary>
		/// Ends use of this results object; the interface does not define member behaviour after
		/// this call.
		/// </summary>
		void  close();
	}
}
