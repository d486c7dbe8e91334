/*
 * Builds one Node3D per cell of a three-dimensional flag array, keeping each cell's coordinates
 * and starting flag. It returns cells by coordinate, or null when any axis is out of bounds. It
 * also resets scores, parents and flags so another search can start from the same grid.
 */
namespace AStar3D{

	public class Map3D{
		Node3D[,,] map;
		
		public int xLength;
		public int yLength;
		public int zLength;
		
		private Map3D(){}
		
		public static Map3D newMap(int[,,] mapFlags){
			Map3D map = new Map3D();
			map.map = new Node3D[mapFlags.GetLength(0),mapFlags.GetLength(1),mapFlags.GetLength(2)];
			map.xLength = map.map.GetLength(0);
			map.yLength = map.map.GetLength(1);
			map.zLength = map.map.GetLength(2);
			for(int x=0;x<map.xLength;x++){
				for(int y=0;y<map.yLength;y++){
					for(int z=0;z<map.zLength;z++){
						Node3D node = new Node3D();
						node.x = x;
						node.y = y;
						node.z = z;
						node.visitFlag = mapFlags[x,y,z];
						map.map[x,y,z] = node;
					}
				}
			}
			
			return map;
		}
		
		public Node3D getNode(int x,int y,int z){
			if (x<0 || y<0 || z<0 || x>=xLength || y>= yLength || z >=zLength){
				return null;
			}
			return map[x,y,z];
		}
		
		public void reset(){
			for(int x=0;x<xLength;x++){
				for(int y=0;y<yLength;y++){
					for(int z=0;z<zLength;z++){
						Node3D node = map[x,y,z];
						// Open (2) and closed (-1) flags fall back to 1, while cells flagged 0
						// stay obstacles across every reset.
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
}
