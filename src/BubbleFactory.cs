using System.Linq;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;

namespace ProjectPuzzle
{
    /// <summary>
    /// a class to create bubbles
    /// </summary>
    public class BubbleFactory
    {

        #region constructors
        /// <summary>
        /// Holds no state, so any instance makes the same graphs.
        /// </summary>
        public BubbleFactory()
        {

        }
        #endregion

        #region public interface
        /// <summary>
        /// creates a bubble graph from the given textures and dimensions
        /// </summary>
        public BubbleGraph CreateBubbleGraph( Texture2D[] bubbleTexArray, 
                                              int nNumRows, 
                                              int nNumCols, 
                                              int nGraphID,
                                              BubbleInventory bubbleInventory, 
                                              GameplayScreen screen)
        {
            // Each call builds a new graph; the factory keeps no reference to it.
            return new BubbleGraph( bubbleTexArray, nNumRows, nNumCols, nGraphID, bubbleInventory, screen );
        }

        #endregion
    }
}
