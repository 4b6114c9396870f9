/*
 * Keeps materials and shaders in two parallel lists paired by index, with a separate count that
 * Add raises and RemoveAt lowers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatShaderList{
	public int					count;
	public List<Material> 		mats=new List<Material>();
	public List<Shader>			shaders=new List<Shader>();

	public MatShaderList(){
	}

	public void Add(Material mat, Shader sha){
		count+=1;
		mats.Add(mat); shaders.Add(sha);
	}
	
	public void RemoveAt(int num){
		count-=1;
		if(num<mats.Count && num<shaders.Count){
			mats.RemoveAt(num); shaders.RemoveAt(num);
		}
	}
}
