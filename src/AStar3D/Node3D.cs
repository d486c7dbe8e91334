namespace AStar3D{

	/// <summary>
	/// Cell for the 3D A* test, with the same flag scheme as Node2D.
	/// </summary>
	public class Node3D{
		
		public int x;
		public int y;
		public int z;
		
		public Node3D parent;
		
		public int f;
		
		public int g;
		
		public int h;
		
		/// <summary>
		/// 0 means blocked and a positive value means walkable. 2 means open and -1 means closed.
		/// </summary>
		public  int visitFlag;
		
		/// <summary>
		/// Only blocked (0) cells are obstacles; open, closed and walkable ones are not.
		/// </summary>
		public bool isObstacle(){
			return visitFlag==0;
		}
		
		public bool canVisited(){
			return visitFlag>0;
		}
		
		public bool isInOpenTable(){
			return visitFlag == 2;
		}
		
		public void addToCloseTable(){
			visitFlag = -1;
		}
		
		public void addToOpenTable(){
			visitFlag = 2;
		}
	}
}
