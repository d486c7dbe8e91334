using System.Collections.Generic;
using UnityEngine;

namespace AStar3D{

	/// <summary>
	/// A* over the Map3D it holds, six neighbours a step. The default map is 5x5x5 with a wall at
	/// x = 2 that is open only at y = 4, z = 4, so a search across it has to go round.
	/// </summary>
	public class AStarFinder{
		public Map3D map;

		public AStarFinder(){
			int[,,] flags = new int[5,5,5];
			for(int x=0;x<5;x++){
				for(int y=0;y<5;y++){
					for(int z=0;z<5;z++){
						flags[x,y,z] = (x == 2 && (y < 4 || z < 4)) ? 0 : 1;
					}
				}
			}
			map = Map3D.newMap(flags);
		}

		/// <summary>
		/// Returns the nodes from start to end, or null when the end cannot be reached.
		/// </summary>
		public List<Node3D> findPath(int sx,int sy,int sz,int ex,int ey,int ez){
			map.reset();
			Node3D start = map.getNode(sx,sy,sz);
			Node3D end = map.getNode(ex,ey,ez);
			List<Node3D> path = null;
			if(start != null && end != null && !start.isObstacle() && !end.isObstacle()){
				List<Node3D> openTable = new List<Node3D>();
				start.h = distance(start, end);
				start.f = start.h;
				start.addToOpenTable();
				openTable.Add(start);
				while(openTable.Count > 0){
					Node3D current = openTable[0];
					for(int i=1;i<openTable.Count;i++){
						if(openTable[i].f < current.f)
							current = openTable[i];
					}
					if(current == end){
						path = new List<Node3D>();
						for(Node3D node = end; node != null; node = node.parent)
							path.Insert(0, node);
						break;
					}
					openTable.Remove(current);
					current.addToCloseTable();
					visit(openTable, current, map.getNode(current.x-1,current.y,current.z), end);
					visit(openTable, current, map.getNode(current.x+1,current.y,current.z), end);
					visit(openTable, current, map.getNode(current.x,current.y-1,current.z), end);
					visit(openTable, current, map.getNode(current.x,current.y+1,current.z), end);
					visit(openTable, current, map.getNode(current.x,current.y,current.z-1), end);
					visit(openTable, current, map.getNode(current.x,current.y,current.z+1), end);
				}
			}
			Debug.Log(path == null ? "no path" : "path: " + string.Join(" ", path.ConvertAll(n => "(" + n.x + "," + n.y + "," + n.z + ")")));
			return path;
		}

		private int distance(Node3D a, Node3D b){
			return Mathf.Abs(b.x - a.x) + Mathf.Abs(b.y - a.y) + Mathf.Abs(b.z - a.z);
		}

		/// <summary>
		/// Opens a free neighbour that is not closed, or gives an open one a cheaper route through
		/// current.
		/// </summary>
		private void visit(List<Node3D> openTable, Node3D current, Node3D node, Node3D end){
			if(node == null || node.isObstacle() || !node.canVisited())
				return;
			int g = current.g + 1;
			if(node.isInOpenTable() && g >= node.g)
				return;
			node.parent = current;
			node.g = g;
			node.h = distance(node, end);
			node.f = node.g + node.h;
			if(!node.isInOpenTable()){
				node.addToOpenTable();
				openTable.Add(node);
			}
		}
	}
}
