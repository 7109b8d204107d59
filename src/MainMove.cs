/*
 * Slides content left by pageWidth for each page, keeping its y and z.
 */
using UnityEngine;

// 分页：把内容移到第几页
public class MainMove : MonoBehaviour
{
	public Transform content;
	public float pageWidth;

	public void SetFenYe(int page)
	{
		content.localPosition = new Vector3(-page * pageWidth, content.localPosition.y, content.localPosition.z);
	}
}
