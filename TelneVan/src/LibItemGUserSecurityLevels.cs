/*
 * Plain data holder that pairs a project module name and an action name with an access flag.
 * ToString renders it as "module --- action: True" or "False".
 */
using TelneVan.Base;
using static LibDb;

public class LibItemGUserSecurityLevels
{
	public LibItemGUserSecurityLevels()
	{
		
	}

	string mProjectModule;
	string mProjectAction;
	bool mHasAccess;
	
	public string ProjectModule
	{
		get { return mProjectModule;}
		set { mProjectModule = value;}
	}
	public string ProjectAction
	{
		get { return mProjectAction;}
		set { mProjectAction = value;}
	}
	public bool HasAccess
	{
		get { return mHasAccess;}
		set { mHasAccess = value;}
	}
	public override string ToString()
	{
		return ProjectModule + " --- " + ProjectAction + ": " + HasAccess.ToString();
	}

}
