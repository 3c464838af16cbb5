/*
 * Turns a GameObject's static and skinned meshes into OBJ text, an MTL material text and
 * base64-encoded PNG textures, collected in one dictionary keyed by output file name.
 * GameObjectoMeshToFile gathers the mesh components and calls MeshesToFile. MeshesToFile resets
 * the shared static state and calls MeshToString once per mesh; each call appends geometry,
 * records the mesh's materials and advances the running index offsets. MaterialsToFile then writes
 * the MTL, encodes each texture only once, flattens the dictionary into a key/value array, passes
 * it on and clears everything. All of this state is static and is reset at the start of each
 * export.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DragExporter
{
    /// <summary>
    /// Running totals of vertices, normals and UVs written so far, so that face indices of later
    /// meshes point into the one shared 1-based OBJ lists. They are static, and only Clear resets
    /// them, before and after an export.
    /// </summary>
    [System.NonSerialized]
    static int vertexOffset = 0;
    [System.NonSerialized]
    static int normalOffset = 0;
    [System.NonSerialized]
    static int uvOffset = 0;

    [System.NonSerialized]
    static GameObject go;
    [System.NonSerialized]
    static Dictionary<string, string> objects;
    [System.NonSerialized]
    static Dictionary<string, string> usedMaterialList = new Dictionary<string, string>();
    
    
    // This is the function to call when you want to create a .obj file.
    public static object[] GameObjectoMeshToFile(GameObject obj)
    {
        // GetComponentsInChildren also includes components on obj itself, so the root's own mesh
        // is exported too.
        MeshFilter[] mf = obj.GetComponentsInChildren<MeshFilter>();
        SkinnedMeshRenderer[] sk = obj.GetComponentsInChildren<SkinnedMeshRenderer>();

        // Output the mesh and the materials used to construct it. 
        return MeshesToFile(mf, sk, "ExportedObj", obj.name);
    }
 
    // The main function that actually does the work.
    private static object[] MeshesToFile(MeshFilter[] mf, SkinnedMeshRenderer[] sk, string folder, string filename) {
        // A fresh output map and zeroed offsets are needed so face indices start at 1 and no files
        // are left over from an earlier export.
        objects = new Dictionary<string,string>();
        ArrayList materialList = new ArrayList();
        Clear();
        usedMaterialList.Clear();
        
        // Spaces in Telrilia is not allowed
        filename = filename.Replace(" ", string.Empty);
        // Spaces are removed before "(Instance)", so "Body (Instance)" becomes "Body(Instance)"
        // and then "Body"; reversing the order would leave "Body ".
        filename = filename.Replace("(Instance)", string.Empty);
        
        // Start writing the contents of the .obj file.
        StringBuilder meshString = new StringBuilder();
        StringWriter sw = new StringWriter(meshString);
        
        // The sanitized filename here must match the ".mtl" key that MaterialsToFile adds later.
        meshString.Append("mtllib ./"+filename+".mtl\n");
       
        // Descgarmos los vertex del personaje
        for (int i = 0 ; i < mf.Length ; i++)
        {
        	// Static meshes are written first and skinned ones after; all of them share
        	// materialList and the running offsets, so their order decides the index ranges.
        	meshString.Append(MeshToString(false, mf[i].gameObject, mf[i].sharedMesh, mf[i].renderer.sharedMaterials, materialList));
        }
        // One Mesh is reused for every skinned renderer. Each bake overwrites it, which works
        // because MeshToString has already turned the previous bake into text.
        Mesh m2 = new Mesh();
        for (int i = 0; i < sk.Length; i++) {
            sk[i].BakeMesh(m2);
            meshString.Append(MeshToString(true, sk[i].gameObject, m2, sk[i].sharedMaterials, materialList));
        }
       
        objects.Add(filename + ".obj" , meshString.ToString());
        
        sw.Flush();
        sw.Close();

        // Guardamos los materiales
        return MaterialsToFile(materialList, folder, filename);
    }

    // Save the material
    static object[]  MaterialsToFile(ArrayList materialList, string folder, string filename) {
        StringBuilder meshString = new StringBuilder();
        StringWriter sw = new StringWriter(meshString);
        foreach (ObjMaterial m in materialList) {
            meshString.Append("\n");
            // The tag is chosen by substring of the sanitized shader name. "Molecula" is tested
            // first, so a name containing both words gets "kemia".
            if (m.shadername.Contains("Molecula"))
            	meshString.Append("telrilia_shader kemia\n");
            else
            if (m.shadername.Contains("Alphablend"))
            	meshString.Append("telrilia_shader alphablend\n");
            else
            	meshString.Append("telrilia_shader normal\n");
            
            // Materials name
            meshString.Append("newmtl " + m.name + "\n");
            // Ambient light
            meshString.Append("Ka  0.6 0.6 0.6\n");
            // Only the diffuse colour comes from the material; the ambient, specular, opacity and
            // shininess values below are fixed for every material.
            meshString.Append("Kd  " + m.color.r + " " + m.color.g + " " + m.color.b + "\n");
            meshString.Append("Ks  0.9 0.9 0.9\n");
            meshString.Append("d  1.0\n");
            meshString.Append("Ns  0.0\n");
            meshString.Append("illum 2\n");
            
            // Diffuse
            string textureName = m.name;
            int index = textureName.LastIndexOf("/");
            if (index >= 0) textureName = textureName.Substring(index+1).Trim();
            textureName = textureName + ".png";
            
            byte[] bytes = null; 
            byte[] bytes2 = null;
            Color []pixels = null; 
            if (m.objtexture != null)
            {
                // Keyed by texture name, so a texture used by several materials is encoded and
                // added to objects once but still referenced by each material's map_Kd line.
                if (!usedMaterialList.ContainsKey (m.objtexture.name))
                {
                    bytes = m.objtexture.EncodeToPNG();
                    objects.Add(m.objtexture.name + ".png", System.Convert.ToBase64String(bytes));
                    usedMaterialList.Add (m.objtexture.name, string.Empty);
                }
                meshString.Append("map_Kd " + m.objtexture.name + ".png\n");
            }
            else
            {
                // Generamos la señal
                if (!usedMaterialList.ContainsKey (m.name + "_diffuse.png"))
                {
                    // With no diffuse texture, a 1x1 white image is stored as
                    // "<material>_diffuse.png", so every material still names a map_Kd file.
                    Texture2D pixel_texture  = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    pixels = new Color[]{ Color.white, Color.white, Color.white, Color.white };
                    pixel_texture.SetPixels(0, 0, 1,  1, pixels);
                    bytes = pixel_texture.EncodeToPNG();
                    objects.Add(m.name + "_diffuse.png", System.Convert.ToBase64String(bytes));
                    usedMaterialList.Add (m.name + "_diffuse.png", string.Empty);
                }
                meshString.Append("map_Kd " + m.name + "_diffuse.png\n");
            }
            
            // Shader -- MatCap
            
            if (m.shadertexture != null)
            {
                 if (!usedMaterialList.ContainsKey(m.shadertexture.name))
                {
                    bytes2 = m.shadertexture.EncodeToPNG();
                    objects.Add(m.shadertexture.name + ".png", System.Convert.ToBase64String(bytes2));
                    usedMaterialList.Add(m.shadertexture.name, string.Empty);
                }
            
                meshString.Append("map_matcap " + m.shadertexture.name+".png\n");
            }
            else  // Generamos la señal
            {
                // Same placeholder scheme for the matcap slot, stored under
                // "<material>_shader.png" and guarded by its own key.
                if (!usedMaterialList.ContainsKey (m.name + "_shader.png"))
                {
                    Texture2D pixel_texture2  = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    pixels = new Color[]{ Color.white, Color.white, Color.white, Color.white };
                    pixel_texture2.SetPixels(0, 0, 1,  1, pixels);
                    pixel_texture2.Apply();
                    bytes = pixel_texture2.EncodeToPNG();
                    objects.Add(m.name + "_shader.png", System.Convert.ToBase64String(bytes));
                    usedMaterialList.Add (m.name + "_shader.png", string.Empty);
                
                }
                meshString.Append("map_matcap " + m.name+"_shader.png\n");
                
            }
            
            
            meshString.Append("\n\n\n");
        }
        // Emptied here so the next export starts with no remembered textures, even though
        // MeshesToFile also clears it.
        usedMaterialList.Clear();
        
        objects.Add(filename + ".mtl", meshString.ToString());
        sw.Flush();
        sw.Close();
        
        // The array alternates key and value, so 3 entries give 6 slots: name, content, name,
        // content and so on.
        string[] keys = new string[objects.Count*2];
        
        int i = 0;
        foreach (KeyValuePair<string,string> entry in objects) {
        	keys[i] = entry.Key;
        	i++;
        	keys[i] = entry.Value;
        	i++;
        }
        
        // The flat array is handed over and a send is triggered before local state is cleared. The
        // method returns whatever GetParameters gives back afterwards.
        k.telriLiaJsonInspector.AddMeshDropFunction(keys);
        k.service.SendMsgToTelriLia();
        
        materialList.Clear();
        objects.Clear();
        Clear();
        
        return k.telriLiaJsonInspector.GetParameters();

    }

    // Convert the Unity Object to a string
    static string MeshToString(bool skinned, GameObject go, Mesh m, Material[] mats, ArrayList materialList) {
        // For skinned meshes the object's own local scale is set to one while writing, so
        // TransformPoint and TransformDirection apply position, rotation and parent scale but not
        // this scale. It is restored at the end.
        Vector3 backupScale = Vector3.zero;
        if (skinned) {
            backupScale = go.transform.localScale;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        
        Vector3 v = new Vector3();
        Vector3 n = new Vector3();
        StringBuilder meshString = new StringBuilder();

        // write object name
        meshString.Append("g " + go.name + "\n");
        
        // Write Vertices
        if (m.colors.Length > 0)
        {
    		// When the mesh has vertex colours, all v lines come first and then all vc lines.
    		// Otherwise each v line is followed by a white vc line. x is negated to go from
    		// Unity's left-handed space to OBJ's right-handed one.
    		foreach (Vector3 vv in m.vertices)
    		{
    			v = go.transform.TransformPoint(vv);
                meshString.Append(string.Format("v {0} {1} {2}\n", -v.x, v.y, v.z));
            }
            meshString.Append("\n");
            foreach (Color c in m.colors)
            {
                meshString.Append(string.Format("vc {0} {1} {2} {3}\n", c.r, c.g, c.b, c.a));
            }
        }
        else
        {
            foreach (Vector3 vv in m.vertices) 
            {
            	v = go.transform.TransformPoint(vv);
            	meshString.Append(string.Format("v {0} {1} {2}\n", -v.x, v.y, v.z));
            	meshString.Append(string.Format("vc {0} {1} {2} {3}\n", 1.0f, 1.0f, 1.0f, 1.0f));
            }
        }
        
        meshString.Append("\n");
        // Write normals
        foreach (Vector3 nn in m.normals) {
            n = go.transform.TransformDirection(nn);
        	// A negative x scale mirrors the transformed normal, so it is flipped back before the
        	// x negation below.
        	if (go.transform.localScale.x < 0)
        	{
        		n = -n;
        	}
        	
            meshString.Append(string.Format("vn {0} {1} {2}\n", -n.x, n.y, n.z));
        }
        
        meshString.Append("\n");
        // Write uvs
        foreach (Vector2 uu in m.uv) {
            meshString.Append(string.Format("vt {0} {1}\n", uu.x, uu.y));
        }
        
        // Only submeshes that have a matching material are written. With 3 submeshes and 2
        // materials, the triangles of submesh 2 are left out of the file.
        int triangles = Mathf.Min(m.subMeshCount, mats.Length);
        for (int materialID = 0; materialID < triangles; materialID++) {
            // One ObjMaterial is added per submesh, so a material used by several submeshes or
            // meshes appears in materialList each time.
            var om = new ObjMaterial();
            om.name = mats[materialID].name;
            om.shadername = mats[materialID].shader.name;
            
            // No spaces in Telrilia
            om.name = om.name.Replace(" ", string.Empty);
            om.name = om.name.Replace("(Instance)", string.Empty);
            
            om.shadername = om.shadername.Replace(" ", string.Empty);
            om.shadername = om.shadername.Replace("(Instance)", string.Empty);

            meshString.Append("\n");
            meshString.Append("usemtl ").Append(om.name).Append("\n");
            meshString.Append("usemap ").Append(om.name).Append("\n");
            
            // Some shader does not use MatCap so we create a white texture
            Texture2D texture = null;
            if (mats[materialID].HasProperty("_MatCap"))
            texture = mats[materialID].GetTexture("_MatCap") as Texture2D;
            
            Texture2D shadertexture = null;
            if (null != texture)
            {
                // The pixels are copied into a new texture that carries the same name, so the
                // renaming below changes the copy and not the material's own texture.
                shadertexture = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
                shadertexture.name = texture.name;
                shadertexture.SetPixels(0, 0, texture.width, texture.height, texture.GetPixels());
                shadertexture.Apply();
            }
            
            Texture2D diffuse = null;
            if (mats[materialID].HasProperty("_MainTex")) 
            diffuse = mats[materialID].mainTexture as Texture2D; // Not exact, but close.
            
            Texture2D objtexture = null;
            if (null != diffuse)
            {
                objtexture = new Texture2D(diffuse.width, diffuse.height, TextureFormat.ARGB32, false);
                objtexture.name = diffuse.name;
                objtexture.SetPixels(0, 0, diffuse.width, diffuse.height, diffuse.GetPixels());
                objtexture.Apply();
            }
            // We add the color
            Color c = Color.white;
            // Materials without a _Color property get white as their MTL Kd.
            if (mats[materialID].HasProperty("_Color"))
            c = mats[materialID].GetColor("_Color");
            
            // no spaces i don't like the spaces
            om.objtexture = objtexture;
            if (om.objtexture != null)
            {
                om.objtexture.name = om.objtexture.name.Replace(" ", string.Empty);
                om.objtexture.name = om.objtexture.name.Replace("(Instance)", string.Empty);
            }
            
            // no spaces i don't like the spaces
            om.shadertexture = shadertexture;
            if (om.shadertexture != null)
            {
                om.shadertexture.name = om.shadertexture.name.Replace(" ", string.Empty);
                om.shadertexture.name = om.shadertexture.name.Replace("(Instance)", string.Empty);
            }
            
            om.color = c;
            
            
            materialList.Add(om);

            // Each corner uses the same mesh index for v, vt and vn, shifted by that list's own
            // running total plus 1 for OBJ's 1-based indices. With vertexOffset 8, triangle 0,1,2
            // is written as vertices 10, 9, 11; swapping the first two reverses the winding to
            // match the negated x.
            int[] triangleList = m.GetTriangles(materialID);
            for (int i = 0; i < triangleList.Length; i += 3) {
                // Because we inverted the x-component, we also needed to alter the triangle winding.
                meshString.Append(string.Format("f {3}/{4}/{5} {0}/{1}/{2} {6}/{7}/{8}\n",
                    triangleList[i] + 1 + vertexOffset, triangleList[i] + 1 + uvOffset, triangleList[i] + 1 + normalOffset,
                    triangleList[i + 1] + 1 + vertexOffset, triangleList[i + 1] + 1 + uvOffset, triangleList[i + 1] + 1 + normalOffset,
                    triangleList[i + 2] + 1 + vertexOffset, triangleList[i + 2] + 1 + uvOffset, triangleList[i + 2] + 1 + normalOffset));
            }
        }

		if (skinned) {
			go.transform.localScale = backupScale;
		}
        // Offsets advance only after this mesh's faces are written. If the first mesh has 24
        // vertices, index 0 of the next mesh becomes vertex 25.
        vertexOffset += m.vertices.Length;
        normalOffset += m.normals.Length;
        uvOffset += m.uv.Length;

        return meshString.ToString();
    }

    /// <summary>
    /// Called at the start of MeshesToFile and again after sending, so a new export always numbers
    /// from 1.
    /// </summary>
    static void Clear() {
        vertexOffset = 0;
        normalOffset = 0;
        uvOffset = 0;
    }
}
