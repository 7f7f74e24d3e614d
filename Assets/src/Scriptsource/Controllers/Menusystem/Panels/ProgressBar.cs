/*
 * Draws a horizontal bar from three parts: a fixed-width left edge, a middle piece stretched by x
 * scale, and a right edge moved to the end of the stretch. ScaleBar applies this layout to the
 * background once in Init and to the fill on every Refresh. Awake must run before Init, because
 * Init relies on the edge width that Awake computes.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	Transform fill;
	Transform fillEdgeL;
	Transform fillEdgeR;
	Transform back;
	Transform backEdgeR;
	
	float minimumWidth;
	float width;
	float backWidth;
	
	float edgeWidth = 11;
	float fillWidth = 28.6f;
	
	public float current { get; private set; }
	public float total { get; private set; }
	public float percentage { get; private set; }
	
	void Awake() {
		fill = transform.Find("FillParts/Fill");
		fillEdgeL = transform.Find("FillParts/FillEdgeL");
		fillEdgeR = transform.Find("FillParts/FillEdgeR");
		back = transform.Find("BackParts/Back");
		backEdgeR = transform.Find("BackParts/BackEdgeR");
		
		// The two edges together are 11 + 11 = 22 units, the width of a bar whose middle piece is
		// hidden.
		minimumWidth = edgeWidth*2;
	}
	
	void OnEnable () {
		Refresh();
	}
	
	public void Init(float total, float current, float wholeWidth) {
		this.total = total;
		this.current = current;
		
		// The caller's width leaves out the edges, so a width of 100 becomes a total of 122.
		width = wholeWidth+minimumWidth;
		
		ScaleBar(back,backEdgeR,width);
		
		Refresh();
	}
	
	public void RefreshPercentage(float newPercentage) {
		current = total*newPercentage;
		Refresh();
	}
	
	public void Refresh(float newCurrent) {
		current = newCurrent;
		Refresh();
	}
	
	public void Refresh() {
		percentage = current/total;
		if(current > total) {
			percentage = 1;
		}
		// The fill is hidden entirely below the share taken by the two edges. With a width of 122,
		// any percentage under 22/122, about 0.18, hides all three fill parts.
		if(percentage < minimumWidth/width)
		{
			fillEdgeL.gameObject.SetActive(false);
			fillEdgeR.gameObject.SetActive(false);
			fill.gameObject.SetActive(false);
		}
		else
		{
			fillEdgeL.gameObject.SetActive(true);
			fillEdgeR.gameObject.SetActive(true);
			ScaleBar(fill,fillEdgeR,percentage*width);
		}
	}
	
	void ScaleBar(Transform bFill, Transform bEnd, float targetWidth) {
		float scaleWidth = targetWidth - minimumWidth;
		if(scaleWidth > 0) {
			bFill.gameObject.SetActive(true);
			// The middle piece is 28.6 units wide at scale 1, so a 100-unit span uses an x scale
			// of 100/28.6, about 3.5, and the right edge then sits at 11 + 100.
			bFill.localScale = new Vector3(scaleWidth/(fillWidth),1,1);
			bEnd.localPosition = new Vector3(edgeWidth*1+scaleWidth,0,0);
		} else {
			bFill.gameObject.SetActive(false);
			bEnd.localPosition = new Vector3(edgeWidth*1,0,0);
		}
		
	}
}
