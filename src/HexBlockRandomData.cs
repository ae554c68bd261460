/*
 * Builds random hexagonal block shapes and forwards shape-color shuffling to BlockRandomData.
 */
using UnityEngine;

public class HexBlockRandomData  {
  static int nShape = 8;

  public static BlockInfo GetRandomBlockInfo(bool isSmall) {
    // Integer Random.Range excludes its upper bound, so type is 0–5; type 0, and every small
    // request, gives BlockOne.
    int type = Random.Range(0,6); 
    if (isSmall) {
      type = 0;
    }
    BlockInfo b = null;
    switch (type) {
    case 1:
      b = new BlockC();
      break;
    case 2:
      b = new BlockI();
      break;
    case 3:
      b = new BlockL();
      break;
    case 4:
      b = new BlockLF();
      break;
    case 5:
      b = new BlockT();
      break;
    default:
      b = new BlockOne();
      break;
    }
    // Shape index 0–7 selects the block's skin sprite.
    b.shapeIndex = Random.Range(0, nShape);
    return b;
  }

  public static void RandomShapeColors() {
    BlockRandomData.RandomShapeColors();
  }
	
}
