/*
 * Keeps the clip library, loaded from and saved to clips/clips.json. Load must run first: it
 * stores the category and tag lists that AddClip dereferences. It then passes each stored clip
 * through AddClip, which drops clips whose file is missing and fills in duration, category, tag,
 * index, name and trims. Load writes the whole list back afterwards. MoveClip and the bulk
 * reassign, clear and delete methods save after their changes; AddClip and RemoveClip do not save.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MoreLinq.Extensions;
using Newtonsoft.Json;
using QuaroNix;
using Bramevel.Types;
using System.Diagnostics;

namespace Bramevel;

public class ClipList : RxList<Clip>
{
    private const string filePath = "clips/clips.json";

    //Externals
    private CategoryList? _categories;
    private TagList? _tags;

    //Events
    public Subject<Clip> CategoryChanged = new();

    public void Load(CategoryList categories, TagList tags)
    {
        _categories = categories;
        _tags = tags;

        if (File.Exists(filePath))
        {
            var loadedClips = JsonConvert.DeserializeObject<ClipList>(File.ReadAllText(filePath))!;
            FfmpegMethods.CheckExistingThumbnails(loadedClips);
            foreach (var clip in loadedClips)
                AddClip(clip);
        }

        WriteToDisk();
    }

    public void AddClip(Clip clip)
    {
        //If clip has no file, return
        if (!GlobalStatic.ClipExists(clip))
            return;

        // A zero duration is treated as unknown and read from the video file.
        if (clip.Duration == TimeSpan.Zero)
        {
            clip.Duration = FfmpegMethods.GetDuration(clip.FullPath);
        }

        //Fall back to the first category if the clip's category doesn't exist
        clip.Category = _categories!.FirstOrDefault(x => x.Id == clip.CategoryId) ??
                        _categories!.First();

        //Assign the matching tag, if any
        clip.SetTag(_tags!.FirstOrDefault(x => x.Id == clip.TagId));

        // Index 0 means unassigned, and the clip gets one more than the highest index in the list.
        if (clip.Index == 0)
            clip.Index = GetNextIndex();

        if (string.IsNullOrEmpty(clip.CustomName))
            clip.CustomName = $"Clip {clip.Index}";

        //If clip is trimmed, move the trim extents into the trimsets
        if (clip.InPoint > TimeSpan.Zero || clip.OutPoint < clip.Duration)
        {
            // Null in and out points compare false above, so only set extents are moved. For
            // example, in at 5s and out at 20s on a 30s clip becomes one trim set from 5s to 20s,
            // and both points are cleared.
            clip.TrimSets.Add(new() { InPoint = clip.InPoint, OutPoint = clip.OutPoint });
            clip.InPoint = null; clip.OutPoint = null;
        }

        clip.LoadThumbnail();
        Add(clip);
    }

    /// <summary>
    /// Deletes the thumbnail, and for internal clips also the video file, then drops the clip from
    /// the list without saving. Callers such as DeleteAllInCategory save afterwards.
    /// </summary>
    public void RemoveClip(Clip clip)
    {
        //Delete the thumbnail
        File.Delete(GlobalStatic.THUMBNAIL_DIRECTORY + Path.GetFileNameWithoutExtension(clip.FileName) + ".png");

        //If not a link, delete the video file
        if (clip.FileLocation == FileLocation.Internal)
            File.Delete(GlobalStatic.CLIP_DIRECTORY + clip.FileName);

        Remove(clip);
    }

    public void ReplaceDeletedCategory(Category category)
    {
        this.ToList().Where(clip => clip.Category == category).ForEach(clip =>
        {
            clip.ChangeCategory(_categories!.First());
        });

        WriteToDisk();
    }

    public void ReplaceDeletedTag(Tag tag)
    {
        this.ToList().Where(clip => clip.Tag == tag).ForEach(clip =>
        {
            clip.ClearTag();
        });

        WriteToDisk();
    }


    public void DeleteAllInCategory(Category category)
    {
        // The list is copied first because RemoveClip removes clips from this list while it is
        // being walked.
        this.ToList().Where(clip => clip.Category == category).ForEach(RemoveClip);
        WriteToDisk();
    }

    public int GetNextIndex()
    {
        // Returns the highest index plus one, or 1 when the list is empty. For example, indices 3
        // and 7 give 8.
        return this.OrderByDescending(clip => clip.Index).FirstOrDefault()?.Index + 1 ?? 1;
    }

    public Clip GetLatest(Category category)
    {
        // Here "latest" means last by list position, not by the Index property. It returns null
        // when the category has no clips.
        return this.Where(clip => clip.Category == category).OrderByDescending(clip => IndexOf(clip)).FirstOrDefault();
    }

    public void MoveLatest(Category source, Category destination)
    {
        var clip = GetLatest(source);

        if (clip != null) MoveClip(clip, destination);
    }

    public void MoveClip(Clip clip, Category destination)
    {
        clip.Category = destination;

        WriteToDisk();
    }

    public void WriteToDisk()
    {
        var serializerSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore
        };

        // Null values are left out of the file.
        File.WriteAllText(filePath, JsonConvert.SerializeObject(this, serializerSettings));
    }
}
