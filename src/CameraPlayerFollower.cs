using UnityEngine;

 public class CameraPlayerFollower : MonoBehaviour {
 
 private Transform player;
 
 public float edgeDistanceVertical;
 public float edgeDistanceHorizontal;


     void Start() {
         player = GameObject.FindWithTag("Player").transform;
     }

     void Update() {
         // Viewport position of the player
         Vector2 pos = GetComponent<Camera>().WorldToViewportPoint (player.position);
         Vector2 curr = Vector2.zero;
         
         // If in right margin, move right
         if(pos.x > 1 - edgeDistanceHorizontal)
             {
                 curr.x = pos.x - (1 - edgeDistanceHorizontal);
             }
             
         // If in left margin, move left
         if(pos.x < edgeDistanceHorizontal)
             {
                 curr.x = pos.x - edgeDistanceHorizontal;
             }

         // If in bottom margin, move down        
         if(pos.y < edgeDistanceVertical)
             {
                 curr.y = pos.y - edgeDistanceVertical;
             }
         
         // If in upper margin, move up
         if(pos.y > 1 - edgeDistanceVertical)
             {
                 curr.y = pos.y - (1 - edgeDistanceVertical);
             }
         // Calculate world point from viewport
         Vector2 translation = GetComponent<Camera>().ViewportToWorldPoint(curr)-GetComponent<Camera>().ViewportToWorldPoint(Vector3.zero);
         GetComponent<Camera>().transform.Translate(translation);
     }
     
     // Visualize margins
     void OnDrawGizmos() {
     	
     	// Bottom edge
     	DrawLineFromViewport(edgeDistanceHorizontal,edgeDistanceVertical,1-edgeDistanceHorizontal,edgeDistanceVertical);

     	// Left edge
     	DrawLineFromViewport(edgeDistanceHorizontal,edgeDistanceVertical,edgeDistanceHorizontal,1-edgeDistanceVertical);

     	// Right edge
     	DrawLineFromViewport(1-edgeDistanceHorizontal,edgeDistanceVertical,1-edgeDistanceHorizontal,1-edgeDistanceVertical);

     	// Top edge
     	DrawLineFromViewport(edgeDistanceHorizontal,1-edgeDistanceVertical,1-edgeDistanceHorizontal,1-edgeDistanceVertical);

     }
     
     // Visualize single line
     void DrawLineFromViewport(float x1, float y1, float x2, float y2) {
     	Vector2 startPoint = new Vector2(x1,y1);
     	Vector2 endPoint = new Vector2(x2,y2);
     	
     	Gizmos.color = Color.yellow;
     	Gizmos.DrawLine(GetComponent<Camera>().ViewportToWorldPoint(startPoint), GetComponent<Camera>().ViewportToWorldPoint(endPoint));
     }
}
