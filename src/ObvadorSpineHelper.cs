using UnityEngine;
using Spine;
using System.Collections.Generic;


public class ObvadorSpineHelper
{
	public ObvadorSpineHelper(){}

	/// <summary>
	/// Edits the animations in skeleton.Data, which every skeleton sharing that data sees.
	/// </summary>
	public static void ReplaceAttachmentsInSkeletonAnimations(Skeleton skeleton, Dictionary<string, string> attachmentsMap)
	{
		foreach (var animation in skeleton.Data.Animations)
		{
			foreach (var timeline in animation.Timelines)
			{
				if (timeline is AttachmentTimeline)
				{
					var timeLineCloned = (AttachmentTimeline)timeline;

					for (int i = 0; i < timeLineCloned.AttachmentNames.Length; i++)
					{
						if (!string.IsNullOrEmpty(timeLineCloned.AttachmentNames[i]))
						{
							// Strips everything up to the first "/", so "red/arm" becomes "arm".
							// Names missing from the map keep only the stripped part.
							if(timeLineCloned.AttachmentNames[i].Contains("/"))
							{
								timeLineCloned.AttachmentNames[i]=timeLineCloned.AttachmentNames[i].Substring(timeLineCloned.AttachmentNames[i].IndexOf("/")+1,timeLineCloned.AttachmentNames[i].Length - timeLineCloned.AttachmentNames[i].IndexOf("/")-1);
							}
							var originalAttName = timeLineCloned.AttachmentNames[i];

							if (attachmentsMap.ContainsKey(originalAttName))
							{
								var customSkin = attachmentsMap[timeLineCloned.AttachmentNames[i]];

								// An empty mapping keeps the plain name. A mapping "blue" turns
								// "arm" into "blue/arm".
								if (customSkin == string.Empty)
								{
									timeLineCloned.AttachmentNames[i] = originalAttName;
								}
								else
								{
									timeLineCloned.AttachmentNames[i] = string.Format("{0}/{1}", customSkin, originalAttName);
								}
							}
						}
					}

				}
			}
		}
	}
}
