#!/bin/bash
# Starts the site, checks its jobs with curl, stops nginx and the FastCGI server, and prints the tally.
cd "$(dirname "$0")"
./start.sh > /dev/null || exit 1
shopt -s extglob
pass=0 fail=0 n=t$(date +%s) u=http://localhost:8080
ok() { if [[ $2 == $3 ]]; then ((pass++)); else ((fail++)); echo "FAIL: $1"; fi; }
get() { curl -s -b /tmp/jar -c /tmp/jar "$u/$1" "${@:2}"; }
to() { get "$@" -o /dev/null -w '%{http_code} %{redirect_url}'; }
login() { to Home/Check -d UserName=$1 -d Password=$2; }

ok "home page links" "$(get)" "*Home/about*Home/psycho*Home/signup*Home/login*Home/Logout*"
ok "about, psycho" "$(get Home/about)$(get Home/psycho)" "*tests*Home/personality*Home/iq*"
ok "web api" "$(get api/none)" "*No HTTP resource*"

ok "account forms" "$(get Home/signup)$(get Home/login)$(get Home/FPASS)$(get Home/ResetPass)" "*\"/Home/signup\"*\"/Home/Check\"*\"/Home/getPass\"*\"/Home/ChangePass\"*"
echo picture > /tmp/$n.png; echo image > /tmp/g$n.png; echo '<%= 6 * 7 %>' > /tmp/$n.aspx
form=(-F FirstName=Ann -F LastName=Lee -F Email=a@b.c -F secretquestion=Pet -F SAns=Rex -F file=@/tmp/$n.png)
ok "sign up" "$(to Home/signup "${form[@]}" -F UserName=$n -F Password=pw1) $(get "Home/CheckUserName?UserName=$n")" "302 *8080/ true"
ok "sign up, field empty" "$(get Home/signup "${form[@]:2}" -F UserName=x$n -F Password=pw1)" "*FirstName field is required*"
ok "sign up, name taken, not a picture" "$(get Home/signup "${form[@]}" -F UserName=$n -F Password=pw1)$(get Home/signup "${form[@]:0:10}" -F file=@/tmp/$n.aspx -F UserName=y$n -F Password=pw1)" "*name is taken*must be a png*"
to Home/signup "${form[@]:0:10}" -F "file=@/tmp/g$n.png;filename=$n.png" -F UserName=z$n -F Password=pw1 > /dev/null
ok "free name" "$(get "Home/Find?UserName=free$n") $(get "Home/IsExist?UserName=free$n")" "false True"
ok "log in" "$(login $n pw1) $(get Home/WelcomeUser)" "302 *WelcomeUser *Ann Lee*/UserFiles/*.png*"
ok "own picture" "$(get $(get Home/WelcomeUser | sed -n 's|.*src="/\(.*\)".*|\1|p'))" "picture"
ok "wrong password, unknown user" "$(get Home/Check -d UserName=$n -d Password=bad) $(get Home/Check -d UserName=x$n -d Password=pw1)" "*Wrong user name* *Wrong user name*"
ok "admin password" "$(login $n ADMIN_PASSWORD_PLACEHOLDER)" "302 *Admin/AdminPanel"
ok "log out" "$(to Home/Logout)" "302 *8080/"
ok "welcome after log out" "$(get Home/WelcomeUser)" "!(*Ann*)"
ok "admin after log out" "$(to Admin/Delete)" "302 *Home/login"
ok "recover: right, wrong answer, unknown user" "$(to Home/getPass -d UserName=$n -d secretquestion=Pet -d SAns=Rex) $(to Home/getPass -d UserName=$n -d secretquestion=Pet -d SAns=No) $(to Home/getPass -d UserName=x$n -d SAns=Rex)" "302 *ResetPass 302 *RCheck 404 "
ok "change password, too long" "$(to Home/ChangePass -d Password=pw2) $(login $n pw2) $(to Home/ChangePass -d Password=abcdefghijklmnopqrstu) $(login $n pw2)" "302 *login 302 *WelcomeUser 200  302 *WelcomeUser"
ok "change password, no answer" "$(curl -s -w %{redirect_url} $u/Home/ChangePass -d UserName=$n -d Password=pw3) $(login $n pw2)" "*RCheck 302 *WelcomeUser"

ok "admin pages" "$(login $n ADMIN_PASSWORD_PLACEHOLDER)$(get Admin)$(get Admin/AdminPanel)$(get Admin/AddGame)$(get Admin/Added)" "*Admin/AddGame*Admin/Delete*Admin/AddGame*Admin/Delete*\"/Admin/AddQuiz\"*Admin/AdminPanel*"
ok "add game, not an image" "$(to Admin/AddQuiz -F GameName=g$n -F Description=d -F catagory=iq -F file=@/tmp/g$n.png) $(to Admin/AddQuiz -F GameName=x$n -F file=@/tmp/$n.aspx) $(get Home/iq)" "302 *Admin/Added 200  !(*x$n*)"
read id img < <(get Home/iq | sed -n "s|.*/\(images/[^\"]*\)\" /> <a href=\"/Home/LoadGamePage/\([0-9]*\)\">g$n</a> d<.*|\2 \1|p")
ok "iq list" "$id $(get $img)" "+([0-9]) image"
ok "personality list" "$(get Home/personality)" "!(*g$n*)"
su postgres -c "psql -d quiz -q -v g=$id -v o=0 -v a=own$n -v b=other$n" <<<"insert into \"Questions\" (\"GameId\", \"Ques\") values (:g, :'a'), (:o, :'b');"
ok "game page" "$(get Home/LoadGamePage/$id)" "*own$n*Home/GameResult*"
ok "other game's question" "$(get Home/LoadGamePage/$id)" "!(*other$n*)"
ok "score" "$(get Home/GameResult)" "*score is @([1-8][0-9]|9[0-8])<*"
ok "delete list" "$(get Admin/Delete)" "*g$n <a href=\"/Admin/DeleteConfirm/$id\">*"
ok "delete" "$(to Admin/DeleteConfirm/$id)" "302 *Admin/Delete"
ok "deleted game gone" "$(to Admin/DeleteConfirm/$id) $(get Admin/Delete)" "404  !(*g$n*)"

find src/UserFiles src/images -newer /tmp/$n.png -type f -delete
rm -f /tmp/$n.png /tmp/g$n.png /tmp/$n.aspx
nginx -p "$PWD" -c nginx.conf -s stop
pkill -f fastcgi-mono-server4
echo "$pass passed, $fail failed"
((fail == 0))
