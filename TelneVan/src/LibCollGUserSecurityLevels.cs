/*
 * Stores security-level items in a CollectionBase list and casts stored objects back to
 * LibItemGUserSecurityLevels when they are read. Items are found by index or by a linear scan on
 * module and action.
 */
using System.Collections;

public class LibCollGUserSecurityLevels: CollectionBase  
{
  public LibCollGUserSecurityLevels()
  {
  }
	
	public LibItemGUserSecurityLevels this [int index]
	{
			get { return (LibItemGUserSecurityLevels )List[index];}
			set { List[index] = value;}
	}
	
	public LibItemGUserSecurityLevels this [string valProjectModuleKey,string valProjectActionKey] 
	{
		get
		{
			LibItemGUserSecurityLevels tmpItem =null;
			
			for(int i=0;i<List.Count;i++)
			{
				tmpItem = (LibItemGUserSecurityLevels)List[i];
				
				// The first item whose module and action both equal the keys wins, and later
				// duplicates are never returned; a miss resets tmpItem, so null is returned.
				if(tmpItem.ProjectModule ==valProjectModuleKey && tmpItem.ProjectAction ==valProjectActionKey )
				{
						break;
				}
				else
				{
					tmpItem = null;
				}
			}
			
			return tmpItem;
			
		}
	}
	
  public System.Collections.IList ListItems
  {
    get {return  List;}
  }
	
	public void Add(LibItemGUserSecurityLevels valItem)
  {
		List.Add(valItem);
  }
	
	
	public void Add(string  valProjectModule, string  valProjectAction, bool valHasAccess)
  {
		LibItemGUserSecurityLevels tmpItem = new LibItemGUserSecurityLevels();
		
		tmpItem.ProjectModule	=valProjectModule;
		tmpItem.ProjectAction	=valProjectAction;
		tmpItem.HasAccess		=valHasAccess;
		
		List.Add(tmpItem);
  }

	public void Remove(int index)
  {
  	// Out-of-range indexes are ignored instead of throwing: with 3 items, index 3 or -1 changes
  	// nothing.
  	if(index>List.Count-1)    
  	{
        return;
  	}
  	else
  	{
  		if(index<0)     
  		{
            return;
        }
  		
			List.RemoveAt(index);
  	}
   }
	
	public void ClearPropertyHasAccess()
	{
		for(int i =0; i<List.Count; i++)
		{
			LibItemGUserSecurityLevels tmpItem = (LibItemGUserSecurityLevels)List[i];
			
			// Items are changed in place, so held references see HasAccess become false.
			tmpItem.HasAccess =false;
		}
	}
  
}
