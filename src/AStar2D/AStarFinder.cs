using System.Collections.Generic;
using UnityEngine;

namespace AStar2D{

	/// <summary>
	/// A* over the Map2D it holds, four neighbours a step. The default map is 5x5 with a wall at
	/// x = 2 that is open only at y = 4, so a search across it has to go round.
	/// </summary>
	public class AStarFinder{
		public Map2D map;

		public AStarFinder(){
			int[,] flags = new int[5,5];
			for(int x=0;x<5;x++){
				for(int y=0;y<5;y++){
					flags[x,y] = (x == 2 && y < 4) ? 0 : 1;
				}
			}
			map = Map2D.newMap(flags);
		}

		/// <summary>
		/// Returns the nodes from start to end, or null when the end cannot be reached.
		/// </summary>
		public List<Node2D> findPath(int sx,int sy,int ex,int ey){
			map.reset();
			Node2D start = map.getNode(sx,sy);
			Node2D end = map.getNode(ex,ey);
			List<Node2D> path = null;
			if(start != null && end != null && start.canVisited() && end.canVisited()){
				List<Node2D> openTable = new List<Node2D>();
				start.h = Mathf.Abs(ex - sx) + Mathf.Abs(ey - sy);
				start.f = start.h;
				start.addToOpenTable();
				openTable.Add(start);
				while(openTable.Count > 0){
					Node2D current = openTable[0];
					for(int i=1;i<openTable.Count;i++){
						if(openTable[i].f < current.f)
							current = openTable[i];
					}
					if(current == end){
						path = new List<Node2D>();
						for(Node2D node = end; node != null; node = node.parent)
							path.Insert(0, node);
						break;
					}
					openTable.Remove(current);
					current.addToCloseTable();
					visit(openTable, current, map.getNode(current.x-1,current.y), end);
					visit(openTable, current, map.getNode(current.x+1,current.y), end);
					visit(openTable, current, map.getNode(current.x,current.y-1), end);
					visit(openTable, current, map.getNode(current.x,current.y+1), end);
				}
			}
			Debug.Log(path == null ? "no path" : "path: " + string.Join(" ", path.ConvertAll(n => "(" + n.x + "," + n.y + ")")));
			return path;
		}

		/// <summary>
		/// Opens a walkable neighbour, or gives an open one a cheaper route through current.
		/// </summary>
		private void visit(List<Node2D> openTable, Node2D current, Node2D node, Node2D end){
			if(node == null || !node.canVisited())
				return;
			int g = current.g + 1;
			if(node.isInOpenTable() && g >= node.g)
				return;
			node.parent = current;
			node.g = g;
			node.h = Mathf.Abs(end.x - node.x) + Mathf.Abs(end.y - node.y);
			node.f = node.g + node.h;
			if(!node.isInOpenTable()){
				node.addToOpenTable();
				openTable.Add(node);
			}
		}
	}
}
