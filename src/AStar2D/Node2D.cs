/*
 * Holds one grid cell's coordinates, parent link, f, g and h scores, and a flag where 2 is open,
 * -1 is closed and any positive value can be visited.
 */
namespace AStar2D{

	public class Node2D{
		
		public int x;
		public int y;
		
		public Node2D parent;
		
		public int f;
		
		public int g;
		
		public int h;
		
		public  int visitFlag;
		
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
