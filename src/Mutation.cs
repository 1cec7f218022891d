/*
 * Describes one body-part mutation on the pet: its MutationData, the path of its parent under the
 * limb root, and a position and a rotation. Instances come from a saved '|'-separated string, from
 * a transform found under LimbRoot, or from explicit values. playerPrefsString writes an instance
 * back out as four fields.
 */
using UnityEngine;
using System;

public class Mutation 
{
	public MutationData data;
	public Transform transform; 
	public string parentPath = string.Empty;

	public Vector3 position;
	public Vector3 rotation;

    public Mutation()
    {

    }

    /// <summary>
    /// Constructor for new
    /// </summary>
    /// <param name="rawData"></param>
    public Mutation(string rawData)
	{
        //Right_Arm|Human_upperArm_R|(0.41, 3.53, 1.07)|(35, 45, 0)

        string[] values = rawData.Split ('|');

        // Any exception while parsing, such as one from fewer than four fields, is logged and
        // leaves the fields that were set so far.
        try
        { 
            if(values.Length >= 5)
            {
                //equipment mutation new saving method
                //Standard_Beak|Humanoid_head|PetPrefab/PetAnim/PetBody/Body/LimbHolder/Head(20.9, -21.3, 0.2)|(0, 0, 0)
                string dataName = values[0];
                data = MutationDatabase.GetData(dataName);
                // When field 0 names no entry, it is read as a numeric id, and the vectors come
                // from fields 2 and 3.
                if (data == null)
                {
                    data = MutationDatabase.GetData(DatabaseUtils.GetInt(values[0], 0)); //values[0] is the ID for this case
                    this.parentPath = values[1];

                    position = DatabaseUtils.GetVector3(values[2], new Vector3());
                    rotation = DatabaseUtils.GetVector3(values[3], new Vector3());
                }
                else
                {
                    //value[1] is the LimbType/JointType which is basically the name of its parent GO
                    string parentPathRaw = values[1];
                    // The prefix with the trailing slash is removed first; otherwise
                    // "LimbHolder/Head" would become "/Head". A path that is exactly the holder
                    // becomes empty.
                    parentPathRaw = parentPathRaw.Replace("PetPrefab/PetAnim/PetBody/Body/LimbHolder/", string.Empty);
                    parentPathRaw = parentPathRaw.Replace("PetPrefab/PetAnim/PetBody/Body/LimbHolder", string.Empty);
                    this.parentPath = parentPathRaw;


                    // Parentheses and spaces are stripped before parsing, so "(20.9, -21.3, 0.2)"
                    // becomes "20.9,-21.3,0.2".
                    string positionRaw = values[4].Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty);
                    position = DatabaseUtils.GetVector3(positionRaw, new Vector3());
                    string rotationRaw = values[3].Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty);
                    rotation = DatabaseUtils.GetVector3(rotationRaw, new Vector3());
                }
                
            }
            else
            {
                //this is for old saving method
                data = MutationDatabase.GetData(DatabaseUtils.GetInt(values[0], 0)); //values[0] is the ID for this case
                // The numeric id, parent path, position and rotation sit in fields 0 to 3.
                this.parentPath = values[1]; //values[1] is the LimbType/JointType which is basically the name of its parent GO

                position = DatabaseUtils.GetVector3(values[2], new Vector3());
                rotation = DatabaseUtils.GetVector3(values[3], new Vector3());
            }
           
        }
        catch
        {
            Debug.Log("Mutation index out of range rawData=" + rawData);
        }
	}

	/// <summary>
	/// Stores the target's path relative to LimbRoot, with zero position and rotation.
	/// </summary>
	public Mutation(MutationData data, Transform transform)
		: this(data, TransformUtils.GetPath(LimbRoot.GetTransform(), transform), transform, Vector3.zero, Vector3.zero)
	{
	}

	public Mutation(MutationData data, string parentPath, Transform transform, Vector3 position, Vector3 rotation)
	{
		this.data = data;
		this.parentPath = parentPath;
		this.transform = transform;

		this.position = position;
		this.rotation = rotation;
	}

	public virtual GameObject prefab
	{
		get
		{
			// This needs data to be non-null.
			return this.data.prefab;
		}
	}

	public virtual string playerPrefsString
	{
		get
		{
			// The output has four fields, so it is read back through the fewer-than-five branch of
			// the string constructor.
			return string.Format(
                              "{0}|{1}|{2}|{3}",
                              this.data.id,
                              this.parentPath,
                              DatabaseUtils.Vector3ToString(this.position, ','),
                              DatabaseUtils.Vector3ToString(this.rotation, ','));
        }
	}

	public override string ToString ()
	{
		return string.Format ("[Mutation - data={0}, parentPath={1}, transform={2}, position={3}, rotation={4}", data, parentPath, transform, position, rotation);
	}			
}
