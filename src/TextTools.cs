/*
 * Measures a UILabel's widest line: the label's font sizes each line of its processed text, and
 * the largest width is multiplied by the label's local x scale.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
	public class TextTools : MonoBehaviour {

		public static float MaxStringLength(UILabel label){
			string initialText = label.processedText;
			float maxWidth = 0.0f;
			foreach(string line in initialText.Split('\n')){
				float width = label.font.CalculatePrintedSize(line, false).x;
				if(width > maxWidth){
					maxWidth = width;
				}
			}
			return maxWidth * label.cachedTransform.localScale.x;
		}
	}
