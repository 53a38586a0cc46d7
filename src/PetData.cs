/*
 * Pet record type derived from BaseData; its delete and upload overrides have empty bodies.
 */
using System.Collections.Generic;

public class PetData : BaseData
{
    private int nPetID = 0;
    private int nPetLevel = 0;

    public PetData(string str) : base(str) { }


    public override void deleteKey()
    {
       
    }


    public override void UpLoad(ref List<UploadData> dict)
    {
       
    }
}
