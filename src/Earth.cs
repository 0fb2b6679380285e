/*
 * Turns the earth mesh into small prisms that can be knocked out one at a time, and tracks which
 * prisms remain for each country. Start tessellates and extrudes the mesh, tags each prism with
 * countries sampled from politicalMap, then inverts those tags into countryPieces. YouAreHit
 * passes a contact point to Explode. Explode collapses nearby prisms, removes them from their
 * countries' lists, and for each newly hit country shows an indicator and sends HitCountry to the
 * main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Earth : MonoBehaviour {
	public void Start () {
		// Must run first, because it fills pieceCountries, which the loop below inverts.
		CalculatePieces();
		// One slot per Country value below Last.
		countryPieces   = new ArrayList[(int)Country.Last];
		countryPieceCount = new int[(int)Country.Last];
		for (int i=0; i<(int)Country.Last; i++) {
			ArrayList my = new ArrayList ();
			countryPieces[i] = my;
			Country c = (Country)i;
			for (int j=0; j<pieceCountries.Length;j++) {
				ArrayList possible = pieceCountries[j];
				if (possible.Contains (c)) {
					if (!my.Contains (j)) {
						my.Add (j);
					}
				}
			}
			// Kept unchanged as the total reported in HitCountry, while countryPieces[i] shrinks.
			countryPieceCount[i] = my.Count;
		}
	}
	
	Vector3[] pieceCenters;
	ArrayList[] pieceCountries;
	
	/// <summary>
	/// Writes a wall under edge p0-p1 at vertex slot vidx and index slot tidx. The four vertices
	/// are the edge itself plus copies pushed 0.05 inward along the vertex normals. The two
	/// triangles are (0,2,1) and (1,2,3).
	/// </summary>
	void EmitSideQuad (Vector3[] verts, Vector3[] normals, Vector2[] uv,int[] tris, 
		Vector3 p0, Vector3 p1, Vector3 n0, Vector3 n1, Vector2 uv0, Vector2 uv1, int vidx, int tidx) 
	{
		// One flat normal for all four corners, perpendicular to the edge and the inward normal.
		var facenormal = -Vector3.Cross(p1-p0, -n0).normalized;
		
		uv[vidx+0]= uv0; uv[vidx+1]= uv1;
		uv[vidx+2]= uv0; uv[vidx+3]= uv1;
		
		normals[vidx+0] = facenormal;
		normals[vidx+1] = facenormal;
		normals[vidx+2] = facenormal;
		normals[vidx+3] = facenormal;
		
		verts[vidx+0] = p0; verts[vidx+1] = p1;
		verts[vidx+2] = p0 - n0 * 0.05f;
		verts[vidx+3] = p1 - n1 * 0.05f;
		
		tris[tidx+0] = vidx + 0;
		tris[tidx+1] = vidx + 2;
		tris[tidx+2] = vidx + 1;
		tris[tidx+3] = vidx + 1;
		tris[tidx+4] = vidx + 2;
		tris[tidx+5] = vidx + 3;
	}
	
	public Texture2D politicalMap;
	
	/// <summary>
	/// Scales the UV to pixel coordinates and reads the country index from alpha in steps of 8, so
	/// alpha 16/255 gives 2.
	/// </summary>
	Country CountryFromUV (Vector2 uv) {
		int x = (int)(uv.x * politicalMap.width);
		int y = (int)(uv.y * politicalMap.height);
		Color col = politicalMap.GetPixel(x,y);
		int idx = (int)Mathf.Round(col.a * 255 / 8);
		return (Country)idx;
	}
	

	/// <summary>
	/// Splits each triangle into three around its centroid, and every new triangle gets its own
	/// three vertices. T triangles become 9T vertices; ref_numtris is the index count 3T, so arrays
	/// of ref_numtris * 3 fit exactly.
	/// </summary>
	void Tesselate (Mesh mesh) {
		var ref_tris = mesh.triangles;
		var ref_verts = mesh.vertices;
		var ref_normals = mesh.normals;
		var ref_uv = mesh.uv;
		
		int ref_numtris = ref_tris.Length;
		int ref_numverts = ref_verts.Length;
		Vector3[] newverts = new Vector3[ref_numtris * 3];
		Vector3[] newnormals = new Vector3[ref_numtris * 3];
		Vector2[] newuv = new Vector2[ref_numtris * 3];
		int[] newtris = new int[ref_numtris * 3];
		
		for (int i=0;i<ref_numtris/3;i++) {
			var p0idx = ref_tris[i*3+0];
			var p1idx = ref_tris[i*3+1];
			var p2idx = ref_tris[i*3+2];
			
			Vector3 p0 = ref_verts[p0idx];
			Vector3 p1 = ref_verts[p1idx];
			Vector3 p2 = ref_verts[p2idx];
			
			Vector3 n0 = ref_normals[p0idx];
			Vector3 n1 = ref_normals[p1idx];
			Vector3 n2 = ref_normals[p2idx];

			Vector2 uv0 = ref_uv[p0idx];
			Vector2 uv1 = ref_uv[p1idx];
			Vector2 uv2 = ref_uv[p2idx];
			
			Vector3 midpos = (p0 + p1 + p2) / 3;
			Vector3 midnormal = ((n0 + n1 + n2) / 3).normalized;
			Vector2 miduv = (uv0 + uv1 + uv2) /3;
			
			// Emit new triangles
			int nvidx = i*9+0;

			newverts[nvidx+0] = p0;
			newverts[nvidx+1] = p1;
			newverts[nvidx+2] = midpos;
			newverts[nvidx+3] = p1;
			newverts[nvidx+4] = p2;
			newverts[nvidx+5] = midpos;
			newverts[nvidx+6] = p2;
			newverts[nvidx+7] = p0;
			newverts[nvidx+8] = midpos;

			newnormals[nvidx+0] = n0;
			newnormals[nvidx+1] = n1;
			newnormals[nvidx+2] = midnormal;
			newnormals[nvidx+3] = n1;
			newnormals[nvidx+4] = n2;
			newnormals[nvidx+5] = midnormal;
			newnormals[nvidx+6] = n2;
			newnormals[nvidx+7] = n0;
			newnormals[nvidx+8] = midnormal;
			
			newuv[nvidx+0] = uv0;
			newuv[nvidx+1] = uv1;
			newuv[nvidx+2] = miduv;
			newuv[nvidx+3] = uv1;
			newuv[nvidx+4] = uv2;
			newuv[nvidx+5] = miduv;
			newuv[nvidx+6] = uv2;
			newuv[nvidx+7] = uv0;
			newuv[nvidx+8] = miduv;
			for (int k=0; k<9;k++) {
				newtris[i*9+k] = i*9+k;
			}
		}
		mesh.vertices  = newverts;
		mesh.normals   = newnormals;
		mesh.uv        = newuv;
		mesh.triangles = newtris;
	}
	
	/// <summary>
	/// Makes each tessellated triangle a piece: a top triangle plus three walls. Each piece owns 15
	/// consecutive vertices (3 + 3 × 4) and 21 indices (3 + 3 × 6), and ExplodePiece relies on this
	/// layout.
	/// </summary>
	void CalculatePieces () {
		var mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
		var mymesh = mf.mesh;
		
		Tesselate (mymesh);
		
		var ref_tris = mymesh.triangles;
		var ref_verts = mymesh.vertices;
		var ref_normals = mymesh.normals;
		var ref_uv = mymesh.uv;
		
		int ref_numtris = ref_tris.Length;
		
		int newnumpieces = ref_numtris/3;
		
		// ref_numtris is 3 per piece, so 100 pieces give 300 + 1200 = 1500 vertices and 300 + 1800
		// = 2100 indices.
		int newnumverts = ref_numtris + newnumpieces * 3 * 4;
		int newnumtris = ref_numtris + newnumpieces * 3 * 6;
		
		Vector3[] newverts = new Vector3[newnumverts];
		Vector3[] newnormals = new Vector3[newnumverts];
		Vector2[] newuv = new Vector2[newnumverts];
		int[] newtris = new int[newnumtris];
		
		int ci=0;
		pieceCenters = new Vector3[newnumpieces];
		pieceCountries = new ArrayList[newnumpieces];
		for (ci=0;ci<newnumpieces;ci++) {
			var p0idx = ref_tris[ci*3+0];
			var p1idx = ref_tris[ci*3+1];
			var p2idx = ref_tris[ci*3+2];
			
			Vector3 p0 = ref_verts[ p0idx ];
			Vector3 p1 = ref_verts[ p1idx ];
			Vector3 p2 = ref_verts[ p2idx ];
			
			Vector3 n0 = ref_normals[ p0idx ];
			Vector3 n1 = ref_normals[ p1idx ];
			Vector3 n2 = ref_normals[ p2idx ];
			
			Vector2 uv0=ref_uv[p0idx];
			Vector2 uv1=ref_uv[p1idx];
			Vector2 uv2=ref_uv[p2idx];
			
			newverts[ci*15+0]=p0;
			newverts[ci*15+1]=p1;
			newverts[ci*15+2]=p2;
			
			newnormals[ci*15+0]=n0;
			newnormals[ci*15+1]=n1;
			newnormals[ci*15+2]=n2;
			
			newuv[ci*15+0]=uv0;
			newuv[ci*15+1]=uv1;
			newuv[ci*15+2]=uv2;
			
			newtris[ci*21+0]=ci*15+0;
			newtris[ci*21+1]=ci*15+1;
			newtris[ci*21+2]=ci*15+2;
			
			// Append sides
			EmitSideQuad(newverts, newnormals, newuv, newtris, p0, p1, n0, n1, uv0, uv1, ci*15+ 3, ci*21+ 3);
			// The walls follow the top triangle: vertex slots 3, 7, 11 and index slots 3, 9, 15
			// within the piece.
			EmitSideQuad(newverts, newnormals, newuv, newtris, p1, p2, n1, n2, uv1, uv2, ci*15+ 7, ci*21+ 9);
			EmitSideQuad(newverts, newnormals, newuv, newtris, p2, p0, n2, n0, uv2, uv0, ci*15+11, ci*21+15);
			
			// Calculate segment center
			pieceCenters[ci] = (p0+p1+p2)/3;
		
			// Samples seven points (corners, edge midpoints, centroid) without duplicates, so a
			// piece on a border gets each country found there. Country.None may be included;
			// Explode skips it.
			ArrayList list = new ArrayList ();
			Country c;
			
			c = CountryFromUV(uv0); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV(uv1); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV(uv2); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV((uv0 + uv1) * 0.5f); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV((uv1 + uv2) * 0.5f); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV((uv2 + uv0) * 0.5f); if (!list.Contains (c)) list.Add (c);
			c = CountryFromUV((uv0 + uv1 + uv2) /3); if (!list.Contains (c)) list.Add (c);
			pieceCountries[ci] = list;
		}
		
		mymesh.vertices = newverts;
		mymesh.normals = newnormals;
		mymesh.uv = newuv;
		
		mymesh.triangles = newtris;
		myverts = newverts;
		this.mymesh = mymesh;
	}
	
	Vector3[] myverts;
	Mesh mymesh;
	
	/// <summary>
	/// Moves all 15 vertices of the piece to the local origin, collapsing it, then reuploads the
	/// whole array.
	/// </summary>
	void ExplodePiece (int idx) {
		
		for (int i=idx*15;i<(idx+1)*15;i++) {
			myverts[i] = Vector3.zero;
		}
		mymesh.vertices = myverts;
	}
	
	void Explode (Vector3 pos) {
		// Piece centers are in local space, so the hit point is converted first.
		pos = transform.InverseTransformPoint (pos);
		var radius = 0.08f;
		var sqradius = radius * radius;
		int pmax = pieceCenters.Length;
		ArrayList list = new ArrayList ();
		for(int i=0;i<pmax;i++) {
			if ((pieceCenters[i] - pos).sqrMagnitude < sqradius) {
				ExplodePiece (i);
				ArrayList countries =  pieceCountries[i];
				foreach (Country countryi in countries) {
					if (countryi == Country.None) continue;
					var liveCountryPieces = countryPieces[(int)countryi];
					var before = liveCountryPieces.Count;
					// A piece that was already removed is no longer listed, so the count stays the
					// same and the country is not hit again.
					liveCountryPieces.Remove (i);
					// if country was hit, add it to the list
					if (liveCountryPieces.Count != before) {
						if (!list.Contains (countryi)) {
							list.Add (countryi);
						}
					}
				}
			}
		}
		foreach (var s in list) {
			// create a small indicator
			var country = (int)s;
			var go =(GameObject)GameObject.Instantiate(indicator, transform.position,  transform.rotation);
			// Encodes the index the way CountryFromUV decodes it: 2 becomes 16/255.
			go.renderer.material.SetFloat("_Active", country * 8.0f / 255.0f);
			Destroy (go, 1);
			// and report the score (total pieces and left pieces)
			Camera.main.SendMessage ("HitCountry", new CountryHit () {
				country=country,
				left = countryPieces[country].Count,
				total = countryPieceCount[country]
			});
		}
		// Uses the hit clips if any country lost a piece, otherwise the miss clips. pos is local,
		// so it is converted back to world space.
		AudioClip[] clips = (list.Count > 0) ? this.audioEnds : this.audioEndsMiss; 
		AudioSource.PlayClipAtPoint (clips[Random.Range (0, clips.Length)], transform.TransformPoint (pos), 1.0f);
	}
	
	public GameObject indicator;
	
	public void YouAreHit(ContactPoint contact) {
		Explode (contact.point);
	}
	
	public AudioClip[] audioEnds;
	public AudioClip[] audioEndsMiss;
	
	internal ArrayList[] countryPieces;
	internal int[] countryPieceCount;
}
