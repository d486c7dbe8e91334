using System.Collections.Generic;

/// <summary>
/// The skills: three combat routes (fire, ice, arcana), each an enchant, a projectile and a buff
/// in that order, and six passive nodes (0 saw, 1 pickaxe, 2 oxygen, 3 jump, 4 fall damage,
/// 5 hunger). Every array has SkillNode.MAX_LEVEL + 1 entries, index 0 being the unlearned level.
/// </summary>
public class SkillTree
{
	public SkillRoutes combatSkills;
	public List<SkillNode> passiveSkills;

	private static readonly string[] routeNames = { "Fire", "Ice", "Arcana" };
	private static readonly string[] gainNames = { "Heal", "Defence", "Hypnosis" };
	private static readonly string[] passiveNames = { "Saw", "Pickaxe", "Oxygen", "Jump", "Fall", "Hunger" };

	public SkillTree(){
		combatSkills=new SkillRoutes();
		for(int r=0;r<SkillRoutes.ROUTES_COUNT;r++){
			NodeCombat enchant=NewCombat(routeNames[r]+" Enchant");
			enchant.SetCombat(Steps(0f,1f),null,null,null,null,null);
			NodeCombat magic=NewCombat(routeNames[r]+" Magic");
			magic.SetCombat(Steps(2f,1f),Steps(10f,1f),Ints(3),Steps(3f,-0.2f),null,null);
			NodeCombat gain=NewCombat(gainNames[r]);
			gain.SetCombat(null,null,Ints(5),Steps(30f,-2f),Steps(0f,0.5f),Steps(5f,1f));
			combatSkills.routes[r].Add(enchant);
			combatSkills.routes[r].Add(magic);
			combatSkills.routes[r].Add(gain);
		}
		// Speed, oxygen and jump multiply (1 when unlearned); fall damage and hunger reduce by a
		// fraction (0 when unlearned).
		float[][] passiveAdditions = { Steps(1f,0.1f), Steps(1f,0.1f), Steps(1f,0.2f), Steps(1f,0.05f), Steps(0f,0.1f), Steps(0f,0.1f) };
		passiveSkills=new List<SkillNode>();
		for(int i=0;i<passiveNames.Length;i++){
			SkillNode node=new SkillNode();
			node.SetNode(passiveNames[i],passiveNames[i],passiveAdditions[i],Ints(0),LevelLimits());
			passiveSkills.Add(node);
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

	private static NodeCombat NewCombat(string name){
		NodeCombat node=new NodeCombat();
		node.SetNode(name,name,Steps(0f,0f),Ints(0),LevelLimits());
		return node;
	}

	/// <summary>
	/// start at level 0, then step more each level.
	/// </summary>
	private static float[] Steps(float start, float step){
		float[] values=new float[SkillNode.MAX_LEVEL+1];
		for(int i=0;i<values.Length;i++){
			values[i]=start+step*i;
		}
		return values;
	}

	private static int[] Ints(int value){
		int[] values=new int[SkillNode.MAX_LEVEL+1];
		for(int i=0;i<values.Length;i++){
			values[i]=value;
		}
		return values;
	}

	/// <summary>
	/// Player level needed for each node level: 0, 0, 5, 10, 15, 20.
	/// </summary>
	private static int[] LevelLimits(){
		int[] values=new int[SkillNode.MAX_LEVEL+1];
		for(int i=2;i<values.Length;i++){
			values[i]=(i-1)*5;
		}
		return values;
	}
}
