/*
 * Makes sure the object has a mesh particle emitter and a particle renderer, adding them by name
 * on enable. Each frame it spreads particle lifetimes apart. UpdateMesh copies the parent's mesh
 * into this object's MeshFilter and clears the particles when the two meshes differ or refresh is
 * set.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
public class ParticleVegetation : MonoBehaviour {
	public bool refresh = false;

	void  Update (){
		ParticleEmitter particleEmitter = GetComponent("MeshParticleEmitter") as ParticleEmitter;
		ParticleRenderer particleRenderer = GetComponent<ParticleRenderer>();
		RandomizeUV();

	}
	
	void  OnEnable (){
		if (!GetComponent("MeshParticleEmitter")){
			this.gameObject.AddComponent("MeshParticleEmitter");
		}
		if (!GetComponent("ParticleRenderer")){
			this.gameObject.AddComponent("ParticleRenderer");
		}
	}
	
	void  OnDisable (){
	}
	
	public void RandomizeUV () {
		Particle[] particles;
			particles = this.gameObject.particleEmitter.particles;
			// All energies are re-rolled only when the first two particles share the same energy,
			// each between 0.001 and its start energy. Random values make a repeat match unlikely
			// afterwards.
			if (particles.Length>1 && particles[0].energy==particles[1].energy){
			for (var i=0; i<particles.Length; i++){
				particles[i].energy = Random.Range(0.001f,particles[i].startEnergy);
			}
			this.gameObject.particleEmitter.particles=particles;	
		}
	}
	
	public void UpdateMesh () {
		Mesh partMesh;
		partMesh = this.gameObject.GetComponent<MeshFilter>().sharedMesh;
		Mesh natveMesh;
		natveMesh = this.transform.parent.gameObject.GetComponent<MeshFilter>().sharedMesh;
			if (partMesh!=natveMesh || refresh){
			refresh=false;
			this.gameObject.GetComponent<MeshFilter>().sharedMesh=natveMesh;
			// Clearing drops the particles that were emitted from the previous mesh.
			this.gameObject.GetComponent<ParticleEmitter>().ClearParticles();
		}
	}
}
