/*
 * Immutable holder for a layer name index, a component count and the index of the first component,
 * set once by the internal constructor.
 */
namespace TestResultsReader
{
    /// <summary>*
    /// Legacy Results.
    /// </summary>
    internal class LegacyLayerItem
	{
		private int _layerNameIndex;
		private int _numComponents;
		private int _firstComponentIndex;

		internal virtual int LayerNameIndex
		{
			
			get
			{
				return _layerNameIndex;
			}
		}
		internal virtual int NumComponents
		{
			
			get
			{
				return _numComponents;
			}
		}
		internal virtual int FirstComponentIndex
		{
			
			get
			{
				return _firstComponentIndex;
			}
		}
		
		
		internal LegacyLayerItem(int layerNameIndex, int numComponents, int firstComponentIndex)
		{
			_layerNameIndex = layerNameIndex;
			_numComponents = numComponents;
			_firstComponentIndex = firstComponentIndex;
		}
		
		
		/// <summary>
		/// Returns the constant 8 as the record size in bytes.
		/// </summary>
		internal static int sizeOf()
		{
			return 8;
		}
	}
}
