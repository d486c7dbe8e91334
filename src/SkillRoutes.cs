/*
 * Holds three lists of combat nodes. selected stays -1, which is not a valid route index, until it
 * is set.
 */
using System.Collections.Generic;

public class SkillRoutes{
	
	public const int ROUTES_COUNT = 3;
	
	public int selected;
	public List<NodeCombat>[] routes;
	
	public SkillRoutes(){
		selected=-1;
		routes = new List<NodeCombat>[ROUTES_COUNT];
		for(int i=0;i<ROUTES_COUNT;i++){
			routes[i] = new List<NodeCombat>();
		}
	}

}
