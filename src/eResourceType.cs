public enum eResourceType
{
	RESOURCE_NONE,
	RESOURCE_STATICDATA
}
