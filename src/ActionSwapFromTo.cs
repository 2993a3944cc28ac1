/// <summary>
/// Swaps a transform to a new local position with a shrink-then-grow effect, advanced by deltas
/// passed into Update. setInfo stores the target, duration, destination and full scale. startSwap
/// snaps straight to the final state when the duration is zero or negative or when the start time
/// already reaches it; otherwise it starts running from that time. Before half the duration the
/// scale falls linearly from full to zero. After that, the object sits at the destination and the
/// scale grows back, so with duration 2 both time 0.5 and time 1.5 give half scale. On finishing,
/// end_action gets the time past the duration.
/// </summary>
public class ActionSwapFromTo : ActionBase
{
    private bool	is_moving;

    private UnityEngine.Vector3	to_vec;
    private UnityEngine.Vector3	origin_local_scale;
    private UnityEngine.Transform	target_obj;
    
    public void setInfo (UnityEngine.Transform t_target, float t_due_time, UnityEngine.Vector3 t_from, UnityEngine.Vector3 t_to, UnityEngine.Vector3 t_origin_scale, System.Action<float> t_end_func)
    {
        target_obj		    = t_target;
        end_time		    = t_due_time;
        to_vec			    = t_to;
        origin_local_scale	= t_origin_scale;
        end_action		    = t_end_func;
    }

    public void startSwap (float t_start_time)
    {
        if (end_time <= 0)
        {
            target_obj.localPosition 	= to_vec;
            target_obj.localScale		= origin_local_scale;

            if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                end_action(t_start_time);

            is_moving	= false;

            return;
        }

        if (t_start_time >= end_time)
        {
            target_obj.localPosition 	= to_vec;
            target_obj.localScale		= origin_local_scale;
            if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                end_action(t_start_time - end_time);

            is_moving	= false;

            return;
        }

        time_value	    = t_start_time;

        is_moving		= true;
    }

    public override void Update (float tDeltaTime)
    {
        if (is_moving == true)
        {
            time_value += tDeltaTime;

            if (time_value >= end_time)
            {
                target_obj.localPosition	= to_vec;
                target_obj.localScale		= origin_local_scale;
                if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                    end_action(time_value - end_time);

                is_moving = false;
            }
            else
            {
                if (time_value < end_time / 2)
                {
                    float convertion_value	= (1 - time_value / ( end_time / 2));
                    target_obj.localScale = new UnityEngine.Vector3(origin_local_scale.x * convertion_value
                                                                    , origin_local_scale.y * convertion_value
                                                                    , origin_local_scale.z * convertion_value);
                }
                else
                {
                    target_obj.localPosition = to_vec;

                    float convertion_value	= ((time_value - ( end_time / 2)) / ( end_time / 2));
                    target_obj.localScale = new UnityEngine.Vector3(origin_local_scale.x * convertion_value
                                                                    , origin_local_scale.y * convertion_value
                                                                    , origin_local_scale.z * convertion_value);
                }
            }
        }
    }
}
