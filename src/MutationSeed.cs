/*
 * A mutation that has not grown yet: it carries a Mutation's fields plus the time at which it
 * completes. Seeds are parsed from and written to '|'-separated strings like Mutation, with the
 * completion time as an extra binary-string field. mutationCostValue prices the time still left.
 */
using System;
using UnityEngine;


//seed to be planted on pet, which will sprout to a mutation part after certain time
public class MutationSeed : Mutation
{
    private const string PATH_PREFABS_MUTATION_SEED = "Prefabs/BodyParts/MutationSeed";

    public DateTime completeDateTime { get; private set; }

    public MutationSeed(Mutation mutation, DateTime mutationTime)
    {
        this.data = mutation.data;
        this.parentPath = mutation.parentPath;
        this.transform = mutation.transform;
        this.position = mutation.position;
        this.rotation = mutation.rotation;
        this.completeDateTime = mutationTime;
    }

    /// <summary>
    /// With seven or more fields, the layout is name, path, rotation in field 3, position in field
    /// 4 and time in field 5. With fewer, it is id, path, position, rotation and time in fields 0
    /// to 4.
    /// </summary>
    public MutationSeed(string rawData)
    {
        //Right_Arm|Human_upperArm_R|(0.41, 3.53, 1.07)|(35, 45, 0)|SAVE DATE TIME
        string[] values = rawData.Split('|');

        try
        {
            if (values.Length >= 7)
            {
                string dataName = values[0];

                this.data = MutationDatabase.GetData(dataName);
                this.parentPath = values[1];

                // The slash-terminated prefix is removed first so that child paths do not keep a
                // leading separator.
                this.parentPath = this.parentPath.Replace("PetPrefab/PetAnim/PetBody/Body/LimbHolder/", string.Empty);
                this.parentPath = this.parentPath.Replace("PetPrefab/PetAnim/PetBody/Body/LimbHolder", string.Empty);


                string positionRaw = values[4].Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty);
                this.position = DatabaseUtils.GetVector3(positionRaw, new Vector3());
                string rotationRaw = values[3].Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty);
                this.rotation = DatabaseUtils.GetVector3(rotationRaw, new Vector3());

                this.completeDateTime = DateTimeUtils.GetDataTimeFromBinaryString(values[5]);

            }
            else
            {
                int id = DatabaseUtils.GetInt(values[0], 0);
                this.data = MutationDatabase.GetData(id); //values[0] is the ID for this case
                this.parentPath = values[1]; //values[1] is the LimbType/JointType which is basically the name of its parent GO

                this.position = DatabaseUtils.GetVector3(values[2], new Vector3());
                this.rotation = DatabaseUtils.GetVector3(values[3], new Vector3());

                this.completeDateTime = DateTimeUtils.GetDataTimeFromBinaryString(values[4]);
            }


            
        }
        catch
        {
            // Parse failures are logged and leave the remaining fields at their defaults.
            Debug.Log("Mutation index out of range rawData: " + rawData);
        }
    }

    public GameObject seedPrefab
    {
        get
        {
            // The prefab is loaded from Resources on every read.
            return Resources.Load<GameObject>(PATH_PREFABS_MUTATION_SEED);
        }
    }

    public int mutationCostValue
    {
        get
        {
            // The remaining minutes by UnbiasedTime are multiplied by the cost per minute and
            // truncated toward zero. A seed already due gives zero or less, which the clamp lifts
            // to 1, so the cost is never below 1.
            double minutes = (this.completeDateTime - UnbiasedTime.Instance.Now()).TotalMinutes;
            int diff = (int)(Constants.MUTATION_COST_PER_MINUTE * minutes);
            return Mathf.Clamp(diff, 1, diff);
        }
    }

    public string seedPlayerPrefsString
    {
        get
        {
            // The output has five fields, so saved seeds come back through the fewer-than-seven
            // branch, with the time in field 4.
            return string.Format(
                              "{0}|{1}|{2}|{3}|{4}",
                              this.data.id,
                              this.parentPath,
                              DatabaseUtils.Vector3ToString(this.position, ','),
                              DatabaseUtils.Vector3ToString(this.rotation, ','),
                              DateTimeUtils.GetBinaryStringFromDataTime(this.completeDateTime));
        }
    }

    public override string ToString()
    {
        return string.Format("[MutationSeed - data={0}, parentPath={1}, transform={2}, position={3}, rotation={4}, completeDateTime={5}", data, parentPath, transform, position, rotation, completeDateTime);
    }
}
