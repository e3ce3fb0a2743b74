/*
 * Rewrites attachment names in place in every attachment timeline of a skeleton's data, so its
 * animations point at custom-skin attachments chosen through a name map.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;


public class ObvadorSpineHelper
{
	public ObvadorSpineHelper(){}

	public static void ReplaceAttachmentsInSkeletonAnimations(Skeleton skeleton, Dictionary<string, string> attachmentsMap)
	{
		foreach (var animation in skeleton.Data.Animations)
		{
			foreach (var timeline in animation.Timelines)
			{
				if (timeline is AttachmentTimeline)
				{
					var attachmentTimeline = (AttachmentTimeline)timeline;

					for (int i = 0; i < attachmentTimeline.AttachmentNames.Length; i++)
					{
						if (!string.IsNullOrEmpty(attachmentTimeline.AttachmentNames[i]))
						{
							if(attachmentTimeline.AttachmentNames[i].Contains("/"))
							{
								// Drops everything up to the first "/": "body/arm" (slash at index
								// 4) gives Substring(5, 3) = "arm", and "a/b/c" gives "b/c"; this
								// happens even for names the map lacks.
								attachmentTimeline.AttachmentNames[i]=attachmentTimeline.AttachmentNames[i].Substring(attachmentTimeline.AttachmentNames[i].IndexOf("/")+1,attachmentTimeline.AttachmentNames[i].Length - attachmentTimeline.AttachmentNames[i].IndexOf("/")-1);
							}
							var originalAttName = attachmentTimeline.AttachmentNames[i];

							if (attachmentsMap.ContainsKey(originalAttName))
							{
								var customSkin = attachmentsMap[attachmentTimeline.AttachmentNames[i]];

								// An empty skin keeps the bare name; otherwise "arm" mapped to
								// "red" becomes "red/arm", which a later call strips back to "arm"
								// before mapping again.
								if (customSkin == string.Empty)
								{
									attachmentTimeline.AttachmentNames[i] = originalAttName;
								}
								else
								{
									attachmentTimeline.AttachmentNames[i] = string.Format("{0}/{1}", customSkin, originalAttName);
								}
							}
						}
					}

				}
			}
		}
	}
}
