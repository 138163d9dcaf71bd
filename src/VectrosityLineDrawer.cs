/*
 * While drawing, samples a point from the lineInput delegate at most once per drawInterval,
 * skipping points closer than minDrawDistance to the last one, and redraws a Vectrosity 3D line
 * through all points. The line object is created when the second point arrives, because DrawPoints
 * needs at least two points and an existing line.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectrosityLineDrawer : MonoBehaviour 
{
	Color color = Color.white;
	public GetLineInput lineInput;
	private bool drawing;
	public Material material;
	private float lastDrawTime = 0;
	public float lineWidth = 15;
	public float drawInterval = 0.1f;
	private float minDrawDistance = 0.01f;
	private List<Vector3> points;
	private VectorLine lineGraphic;
	
	void Start()
	{

	}
	
	void Update()
	{
		// Uses real time, so sampling keeps the same rate when Time.timeScale changes.
		if(drawing && Time.realtimeSinceStartup - lastDrawTime > drawInterval)
		{
			
			lastDrawTime = Time.realtimeSinceStartup;
			
			Vector3 lineInputPos = lineInput();
			
			// Flattens samples to this object's depth, so only x and y offsets count toward the
			// distance check.
			lineInputPos.z = transform.position.z;
			
			if(points.Count == 0)
			{
				AddPoint(lineInputPos);
			}
			else
			{
				Vector3 lastPoint = points[points.Count-1];
				if(Vector3.Distance(lineInputPos, lastPoint)  >= minDrawDistance)
				{
					AddPoint(lineInputPos);
				}
			}
		}
	}
	
	public List<Vector3> GetPoints()
	{
		if(points != null){
			return new List<Vector3>(points);
		}
		else
		{
			return new List<Vector3>();
		}
	}
	
	public bool IsDrawing()
	{
		return drawing;
	}
	
	public void StartDrawing()
	{
		points = new List<Vector3>();
		drawing = true;
	}
	
	public void StopDrawing()
	{
		drawing = false;
	}
	
	public void Clear()
	{
		if(lineGraphic != null){
			Vector.DestroyLine(ref lineGraphic);
		}
	}
	
	public void DrawPoints(List<Vector3> points)
	{
		if(points != null && points.Count > 1 && lineGraphic !=null)
		{
			
			
			
			
			List<Vector3> newPoints = new List<Vector3>(points);
			
			
			
			// One color per point, all set to the current color, so SetColor recolors the whole
			// line.
			Color[] colors = new Color[newPoints.Count];
			for(int i=0,k=colors.Length;i<k;i++)
			{
				colors[i] = color;
			}
			
			lineGraphic.lineColors = colors;
			lineGraphic.Resize(newPoints.ToArray());
			Vector.SetTextureScale(lineGraphic,1);
			Vector.DrawLine3D(lineGraphic);
		}
	}
	
	public void SetColor(Color _color){
		color = _color;
		DrawPoints(points);
	}
	
	void AddPoint(Vector3 point)
	{
		points.Add(point);
		if(points.Count == 2)
		{
			lineGraphic = new VectorLine("",points.ToArray(),material,lineWidth,LineType.Continuous,Joins.Fill);
		}
		DrawPoints (points);
	}
	
	void OnDestroy(){
		Vector.DestroyLine(ref lineGraphic);
	}
}
