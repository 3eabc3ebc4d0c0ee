/*
 * Lets a content entry service be asked about an ObjectInfo by passing its object type and subtype
 * on to CanHandle.
 */
namespace BrabeNix.EntryService
{
	public static class ContentEntryServiceExtensions
	{
		public static bool CanHandle(this IContentEntryService contentEntryService, ObjectInfo objectInfo)
		{
			return contentEntryService.CanHandle(objectInfo.ObjectType, objectInfo.ObjectSubType);
		}
	}
}
