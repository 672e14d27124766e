using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Keeps the open forms on a stack under the UI canvas, the newest last. pushForm opens a full
/// screen form: the forms under it are hidden until it closes, and pushing one already open closes
/// every form above it. pushPopForm opens a pop-up over the current forms. A form already open is
/// brought back to the top instead of being made twice; a closed form is kept hidden and reused.
/// </summary>
public class FormMgr : UnitySingleton<FormMgr>
{
    private static readonly float fTipTime = 2f;

    private List<Form> listForm = new List<Form>();
    private HashSet<Form> setFullForm = new HashSet<Form>();
    private Dictionary<Type, Form> dicCache = new Dictionary<Type, Form>();
    private FormTipMsg formTipMsg;
    private IDisposable tipTimer;

    public T pushForm<T>(params object[] param) where T : Form
    {
        T form = GetForm<T>();
        if (listForm.Contains(form))
        {
            while (listForm[listForm.Count - 1] != form)
            {
                CloseForm(listForm[listForm.Count - 1]);
            }
        }
        else
        {
            foreach (var f in listForm)
            {
                f.gameObject.SetActive(false);
            }
            listForm.Add(form);
        }
        setFullForm.Add(form);
        form.transform.SetAsLastSibling();
        form.Open(param);
        return form;
    }

    public T pushPopForm<T>(params object[] param) where T : Form
    {
        T form = GetForm<T>();
        listForm.Remove(form);
        listForm.Add(form);
        form.transform.SetAsLastSibling();
        form.Open(param);
        return form;
    }

    public void PopForm(Type formType)
    {
        Form form = listForm.FindLast(f => f.GetType() == formType);
        if (form != null)
        {
            CloseForm(form);
        }
    }

    /// <summary>
    /// A form that is not open (already closed) is left as it is.
    /// </summary>
    public void CloseForm(Form form)
    {
        if (!listForm.Remove(form))
            return;
        form.Close();
        dicCache[form.GetType()] = form;
        if (setFullForm.Remove(form))
        {
            ShowHiddenForms();
        }
    }

    /// <summary>
    /// Destroys the form, open or not, even one that sits in the scene without having been pushed.
    /// </summary>
    public void UnloadInCache(Form form)
    {
        if (listForm.Remove(form) && setFullForm.Remove(form))
        {
            ShowHiddenForms();
        }
        dicCache.Remove(form.GetType());
        Destroy(form.gameObject);
    }

    public Form GetFormFromStackByName(string name)
    {
        return listForm.FindLast(f => f.GetType().Name == name);
    }

    /// <summary>
    /// The tip sits above every form and hides fTipTime after the latest message.
    /// </summary>
    public void ShowTipsMsg(string msg)
    {
        if (formTipMsg == null)
        {
            formTipMsg = CreateForm<FormTipMsg>();
        }
        formTipMsg.transform.SetAsLastSibling();
        formTipMsg.ShowMsg(msg);
        tipTimer?.Dispose();
        tipTimer = ToolsMgr.Timer(fTipTime, () => formTipMsg.gameObject.SetActive(false)).AddTo(formTipMsg);
    }

    /// <summary>
    /// Shows again the forms a closed full screen form hid: from the top down to the next full
    /// screen form.
    /// </summary>
    private void ShowHiddenForms()
    {
        for (int i = listForm.Count - 1; i >= 0; i--)
        {
            listForm[i].gameObject.SetActive(true);
            if (setFullForm.Contains(listForm[i]))
                break;
        }
    }

    private T GetForm<T>() where T : Form
    {
        Form form = listForm.Find(f => f.GetType() == typeof(T));
        if (form == null && dicCache.TryGetValue(typeof(T), out form))
        {
            dicCache.Remove(typeof(T));
        }
        if (form == null)
        {
            form = CreateForm<T>();
        }
        return (T)form;
    }

    private T CreateForm<T>() where T : Form
    {
        return UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(typeof(T).Name, UnitySingleton<GameMgr>.Ins.uiCanvas.transform, ResouceType.UI).GetComponent<T>();
    }
}
