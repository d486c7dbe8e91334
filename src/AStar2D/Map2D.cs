/*
 * Wraps a grid of Node2D cells built from an int flag array, one node per cell with its
 * coordinates and flag. It returns cells by coordinate, or null when off the grid, and clears
 * search state between searches.
 */
namespace AStar2D{

	public class Map2D{
		Node2D[,] map;
		
		public int xLength;
		public int yLength;
		
		private Map2D(){}
		
		public static Map2D newMap(int[,] mapFlags){
			Map2D map = new Map2D();
			map.map = new Node2D[mapFlags.GetLength(0),mapFlags.GetLength(1)];
			map.xLength = map.map.GetLength(0);
			map.yLength = map.map.GetLength(1);
			for(int x=0;x<map.xLength;x++){
				for(int y=0;y<map.yLength;y++){
					Node2D node = new Node2D();
					node.x = x;
					node.y = y;
					node.visitFlag = mapFlags[x,y];
					map.map[x,y] = node;
					
				}
			}
			
			return map;
		}
		
		public Node2D getNode(int x,int y){
			if (x<0 || y<0 || x>=xLength || y>= yLength){
				return null;
			}
			return map[x,y];
		}
		
		public void reset(){
			for(int x=0;x<map.GetLength(0);x++){
				for(int y=0;y<map.GetLength(1);y++){
					Node2D node = map[x,y];
					// Any nonzero flag, such as open 2 or closed -1, goes back to 1, while 0 stays
					// 0 and canVisited keeps rejecting it.
					if(node.visitFlag!=0)		
						node.visitFlag = 1;
										
					node.f = 0;
					node.g = 0;
					node.h = 0;
					node.parent = null;
				}
			}
		}
	}
}
