/*
 * Collects every material on the MeshRenderers and SkinnedMeshRenderers of this object and its
 * active children, and records each shader name at the matching index. It then gives each material
 * the shader that Shader.Find returns for that name. Reading .materials yields this renderer's own
 * material instances, so the shared material assets are left unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

	public class FixShader : MonoBehaviour {
		private List<Material> thisMaterial;
		private List<string> shaders;
	// Use this for initialization
	void Start () {
		thisMaterial = new List<Material>(7);
		shaders = new List<string>(7);
		MeshRenderer [] thisMaterialChildren = this.GetComponentsInChildren<MeshRenderer>();
		int length = thisMaterialChildren.Length;
		for (int i = 0; i < length;i++)
		{
			var list=thisMaterialChildren [i].materials;
			for (int j = 0,count = list.Length; j < count;j++) {
				Material single = list [j];
				thisMaterial.Add (single);
				shaders.Add (single.shader.name);
			}
		}
		SkinnedMeshRenderer [] thisSkinnedMaterialChildren = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		length = thisSkinnedMaterialChildren.Length;
		for (int i = 0; i < length;i++)
		{
			var list=thisSkinnedMaterialChildren [i].materials;
			for (int j = 0,count = list.Length; j < count;j++) {
				Material single = list [j];
				thisMaterial.Add (single);
				shaders.Add (single.shader.name);
			}
		}
		// The two lists are filled in step, so index i in shaders always belongs to material i.
		for (int i = 0; i < thisMaterial.Count;i++)
			{
				thisMaterial[i].shader = Shader.Find(shaders[i]);
			}
	}
}
