/*
 * In the editor, outlines the GameManager's reel area in blue around this object's position. One
 * cell is slotDimensions scaled by globalSize, and the area spans reelAmount columns separated by
 * margins.x. Each of linesAmount rows gets a bottom line plus left and right edges. Nothing is
 * drawn until gameManager is assigned.
 */
using UnityEngine;
[System.Serializable]
    public class ReelParentGizmo : MonoBehaviour
{
    public GameManager gameManager;

    void OnDrawGizmos()
    {
        if (gameManager)
        {
            Gizmos.color = Color.blue;
            // Top edge sits half a cell above the pivot. The left end is half a cell left of the
            // pivot, and the right end adds reelAmount cells and reelAmount-1 margins. Example: a
            // 2x2 cell, globalSize 1, 3 reels, margins.x 0.5 and pivot x 0 give x from -1 to
            // 0+6-1+1 = 6.
            Gizmos.DrawLine(new Vector3(transform.position.x - (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize)/2, transform.position.y + gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize/2, transform.position.z),new Vector3(transform.position.x + (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize) * gameManager.reelAmount - gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize/2 + gameManager.graphics.margins.x * (gameManager.reelAmount -1), transform.position.y + gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize / 2, transform.position.z));
            for (int s = 0; s < gameManager.linesAmount; s++)
            {
                // Row s's bottom line is s cells below the pivot, half a cell lower again, then
                // moved down by margins.y/2 times (s+1). For s=1, cell height 2 and margins.y 0.4,
                // y = -2-1-0.4 = -3.4.
                Gizmos.DrawLine(new Vector3(transform.position.x - (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize)/2, (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) - gameManager.graphics.slotDimensions.y  * gameManager.graphics.globalSize/2 - (gameManager.graphics.margins.y / 2 * (s+1)), transform.position.z),new Vector3(transform.position.x + (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize) * gameManager.reelAmount - gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize /2 + gameManager.graphics.margins.x * (gameManager.reelAmount -1), (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) - gameManager.graphics.slotDimensions.y  * gameManager.graphics.globalSize/2 - (gameManager.graphics.margins.y / 2 * (s+1)), transform.position.z));
                // Left edge of row s is one cell tall, centred at pivot.y - cellHeight*s, without
                // the margins.y offset used by the horizontal line.
                Gizmos.DrawLine(new Vector3(transform.position.x - (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize)/2, (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) - gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize/2, transform.position.z), new Vector3(transform.position.x -  (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize)/2, (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) + gameManager.graphics.slotDimensions.y  * gameManager.graphics.globalSize/2, transform.position.z));
                // Right edge of row s, using the same x as the right end of the horizontal lines.
                Gizmos.DrawLine(new Vector3(transform.position.x + (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize) * gameManager.reelAmount - gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize /2 + gameManager.graphics.margins.x * (gameManager.reelAmount -1), (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize)/2, transform.position.z), new Vector3(transform.position.x + (gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize) * gameManager.reelAmount - gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize /2 + gameManager.graphics.margins.x * (gameManager.reelAmount -1), (transform.position.y - (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) * s) + gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize/2, transform.position.z));
            }
        }
    }
}
