using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The skills: three combat routes (fire, ice, arcana), each an enchant, a projectile and a buff
/// in that order, and six passive nodes (0 saw, 1 pickaxe, 2 oxygen, 3 jump, 4 fall damage,
/// 5 hunger), read from the Skills table in that order. Every list has SkillNode.MAX_LEVEL + 1
/// entries, index 0 being the unlearned level.
/// </summary>
public class SkillTree
{
	public SkillRoutes combatSkills;
	public List<SkillNode> passiveSkills;

	/// <summary>
	/// Records are "Combat|route|name|description|player levels|damage|speed|mana cost|cool time|
	/// gain addition|duration" and "Passive|name|description|player levels|addition", "-" for a value
	/// the node does not use.
	/// </summary>
	public SkillTree(){
		combatSkills=new SkillRoutes();
		passiveSkills=new List<SkillNode>();
		foreach(string line in DataReader.ReadLines("Skills")){
			string[] f=line.Split('|');
			if(f[0]=="Combat"){
				NodeCombat node=new NodeCombat();
				node.SetNode(f[2],f[3],new float[SkillNode.MAX_LEVEL+1],new int[SkillNode.MAX_LEVEL+1],Ints(f[4]));
				node.SetCombat(Floats(f[5]),Floats(f[6]),Ints(f[7]),Floats(f[8]),Floats(f[9]),Floats(f[10]));
				combatSkills.routes[int.Parse(f[1])].Add(node);
			}else{
				SkillNode node=new SkillNode();
				node.SetNode(f[1],f[2],Floats(f[4]),new int[SkillNode.MAX_LEVEL+1],Ints(f[3]));
				passiveSkills.Add(node);
			}
		}
	}

	public void ResetLevel(){
		for(int r=0;r<combatSkills.routes.Length;r++){
			for(int i=0;i<combatSkills.routes[r].Count;i++){
				combatSkills.routes[r][i].level=0;
			}
		}
		for(int i=0;i<passiveSkills.Count;i++){
			passiveSkills[i].level=0;
		}
		combatSkills.selected=-1;
	}

	private static float[] Floats(string list){
		return list=="-"?null:System.Array.ConvertAll(list.Split(','),v=>float.Parse(v,CultureInfo.InvariantCulture));
	}

	private static int[] Ints(string list){
		return list=="-"?null:System.Array.ConvertAll(list.Split(','),int.Parse);
	}
}
